/*
 * Controls a simple panel that hides itself when its close button is tapped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_timeLevel : MonoBehaviour
{
    public GameObject bt_close;

    void Start()
    {
        UGUIEventListener.Get(bt_close).onPointerClick += ClickCloseCallback;
    }


    void ClickCloseCallback(PointerEventData p_eventData)
    {
        gameObject.SetActive(false);
    }
}
