/*
 * Unity component that publishes itself as Instance in Start and builds the path of share.jpg
 * under streaming assets. Instance stays null until Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareManager : MonoBehaviour
{

    private static ShareManager _instance;
    public static ShareManager Instance
    {
        get
        {
            return _instance;
        }
    }
    private string imagePath;
    private string imageDataString;
    string url = "https://itunes.apple.com/app/idYOUR_APP_STORE_ID";
    // Use this for initialization
    void Start()
    {
        _instance = this;
        imagePath = Application.streamingAssetsPath + "/share.jpg";
    }


}
