/*
 * Displays tutorial pages as an overlay that pauses the game. SetTeach shows the panel and
 * activates only the page whose index matches. After 0.2 s the game is frozen through
 * Time.timeScale. Closing the panel with its button restores normal time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_teach : MonoBehaviour
{
    private static View_teach _instance;
    public static View_teach Instance
    {
        get { return _instance; }
    }

    public GameObject bt;

    public GameObject[] teachs;

    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
        UGUIEventListener.Get(bt).onPointerClick += ClickCallback;
    }

    private void OnEnable()
    {
        Invoke("timeStop", 0.2f);
    }

    private void timeStop()
    {
        Time.timeScale = 0f;
    }

    void OnDisable()
    {
        // Cancelling the pending freeze matters if the panel closes within 0.2 s. Otherwise
        // timeStop would pause the game after it had been closed.
        CancelInvoke("timeStop");
        Time.timeScale = 1.0f;
    }

    public void SetTeach(int p_lv)
    {
        gameObject.SetActive(true);

        // An index outside the array leaves every page hidden.
        for (int i = 0; i < teachs.Length; i++)
        {
            teachs[i].SetActive(i == p_lv);
        }
    }

    private void ClickCallback(PointerEventData p_eventData)
    {
        gameObject.SetActive(false);
    }
}
