/*
 * Provides a single pop-up toast. ShowDialog sets its text, makes it visible with a bounce
 * scale-in and hides it again 1.5 s later. Awake registers the instance and starts the object
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class View_prompt : MonoBehaviour
{
    private static View_prompt _instance;
    public static View_prompt Instance { get { return _instance; } }


    private iTween.EaseType easyType = iTween.EaseType.easeOutBounce;
    private float time = 0.2f;
    private Vector3 size = new Vector3(0.1f, 0.1f, 0.1f);

    private Text _text;

    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
    }

    public void ShowDialog(string p_text)
    {
        // The Text child is looked up on first use and kept for later calls.
        if (_text == null)
        {
            _text = transform.GetComponentInChildren<Text>();
        }
        _text.text = p_text;

        gameObject.SetActive(true);

        transform.localScale = size;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", time, "easeType", easyType));

        // A Hide scheduled by an earlier toast is cancelled, so each toast stays 1.5 s.
        CancelInvoke("Hide");
        Invoke("Hide", 1.5f);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
