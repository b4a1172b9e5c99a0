/*
 * Runs the revive offer shown when the player dies. A banner is shown while the panel is enabled
 * and closed when it is disabled. A countdown from 5 to 0 ends the run by calling Death if nothing
 * happens. Tapping the button plays a rewarded video, and a paid-out video hides the panel and
 * calls Revive instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_revive : MonoBehaviour
{
    public GameObject bt_revive;
    public Text text_time;
    private float _bannerWidth;
    private float _bannerHeight;
    private float _bannerX;
    private float _bannerY;
    private void Awake()
    {
        UGUIEventListener.Get(bt_revive).onPointerClick += ClickCallback;
        _bannerWidth = Screen.width * 0.8f;
        _bannerHeight = 250 * (_bannerWidth / 300);
        _bannerX = Screen.width / 2f - _bannerWidth / 2;
        // The banner uses 80% of the screen width at the 300:250 shape, placed at a fixed fraction
        // of screen height.
        _bannerY = (Screen.height * 0.16666666665f);
    }

    private void OnEnable()
    {
        StartCoroutine(Ai());
        GameSdksManager.BannerShow(ADScene.banner_overView, BannerType.TGBannerMediumRectangle, _bannerX, _bannerY, _bannerWidth, _bannerHeight, 30);
    }
    private void OnDisable()
    {
        GameSdksManager.BannerClose(ADScene.banner_overView);
    }

    /// <summary>
    /// Each number stays up for 1 s, so 5 through 0 take 6 s before Death is called. Deactivating
    /// the panel early also stops this coroutine.
    /// </summary>
    IEnumerator Ai()
    {
        for (int i = 5; i >= 0; i--)
        {
            text_time.text = string.Empty + i;
            yield return new WaitForSeconds(1);
            if (i == 0)
            {
                gameObject.SetActive(false);
                LevelManager.Instance.Death();
            }
        }

    }

    private void ClickCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GameSdksManager.AdsShow(ADScene.rewardVideo_reviveView, AdCloseCallback, null, null, null);
    }

    /// <summary>
    /// Hiding the panel stops the countdown coroutine, so Death is not called after a revive.
    /// </summary>
    void AdCloseCallback(string scene, string name, bool award)
    {
        if (award)
        {
            gameObject.SetActive(false);
            LevelManager.Instance.Revive();
        }
    }

}
