/*
 * Starts Umeng analytics in Awake, keeps its object across scene loads and exposes itself as
 * Instance. It reports level start and finish and passes app pause, resume and quit to the SDK.
 */
using UnityEngine;
using Umeng;
public class UmengManager : MonoBehaviour
{
    public static UmengManager Instance;
    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        Instance = this;
        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "GoogleStore");
    }

    public void StartLevel(int p_level)
    {
        // The event name is "level" followed by the number, so 3 gives "level3".
        GA.StartLevel("level" + p_level);

    }
    public void FinishLevel(int p_level)
    {
        GA.FinishLevel("level" + p_level);
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Analytics.onPause();
        }
        else
        {
            Analytics.onResume();
        }

    }

    private void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }
}
