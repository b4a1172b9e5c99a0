/*
 * Implements the settings panel. It lets the player switch shake and sound, leave the current
 * level, buy ad removal or restore purchases. Toggles show "on" when the stored switch is 0.
 * Tapping the panel background closes it and resets Time.timeScale to 1, as does the home button.
 * Which buttons are visible depends on whether a level is in progress and on the REMOVE_ADS flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_set : MonoBehaviour
{
    private static View_set _instance;
    public static View_set Instance
    {
        get { return _instance; }
    }

    public GameObject touch;
    public Toggle shake;
    public Toggle sound;
    public GameObject home;
    public GameObject removeAd;
    public GameObject resetBuy;

    private void Start()
    {
        // The instance is only set in Start, so Instance is null until this object has been
        // enabled once.
        _instance = this;

        // isOn is set before the listeners are added, so loading the saved state does not play a
        // click sound or save again.
        sound.isOn = AudioManager.Instance.MusicSwitch == 0;
        shake.isOn = GameDataManager.Instance.gameData.SWITCH_SHOT_SHAKE == 0;
        shake.onValueChanged.AddListener(ShakeCallback);
        sound.onValueChanged.AddListener(SoundCallback);

        UGUIEventListener.Get(gameObject).onPointerClick += ClickCallback;
        UGUIEventListener.Get(home).onPointerClick += ClickHomeCallback;
        UGUIEventListener.Get(removeAd).onPointerClick += ClickRemoveAdsCallback;
        UGUIEventListener.Get(resetBuy).onPointerClick += ClickCheckRemoveAdsCallback;
    }

    private void OnEnable()
    {
        // During a level, only the home button is offered. RefreshAdsShow then adjusts the
        // purchase buttons.
        home.SetActive(LevelManager.Instance.leveling);
        removeAd.SetActive(!LevelManager.Instance.leveling);
        resetBuy.SetActive(!LevelManager.Instance.leveling);
        RefreshAdsShow();
    }

    public void RefreshAdsShow()
    {
        // removeAd is shown only outside a level while REMOVE_ADS is 0. The last call leaves
        // resetBuy hidden in both branches.
        if (LevelManager.Instance.leveling)
        {
            removeAd.SetActive(false);
            resetBuy.SetActive(false);
        }
        else
        {
            removeAd.SetActive(GameDataManager.Instance.gameData.REMOVE_ADS == 0);
            resetBuy.SetActive(GameDataManager.Instance.gameData.REMOVE_ADS == 0);
            resetBuy.SetActive(false);
        }
    }

    private void ShakeCallback(bool p_on)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        // The stored value is 0 for on and 1 for off, and it is saved right away.
        GameDataManager.Instance.gameData.SWITCH_SHOT_SHAKE = p_on ? 0 : 1;
        GameDataManager.Instance.Save();
    }

    private void SoundCallback(bool p_on)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        // One toggle drives both the music and the sound-effect switches with the same 0/1 value.
        AudioManager.Instance.MusicSwitch = p_on ? 0 : 1;
        AudioManager.Instance.AudioSwitch = p_on ? 0 : 1;
    }

    private void ClickCallback(PointerEventData p_eventData)
    {
        // The panel background itself is the close target, and time scale is set back to normal
        // speed.
        gameObject.SetActive(false);
        Time.timeScale = 1.0f;
    }

    private void ClickHomeCallback(PointerEventData _data)
    {
        Time.timeScale = 1.0f;
        gameObject.SetActive(false);
        LevelManager.Instance.ExitLevel(false, true);
    }

    private void ClickRemoveAdsCallback(PointerEventData p_data)
    {
        Function.PurchaseManager.Instance.OnPurchaseClicked(0);
    }

    private void ClickCheckRemoveAdsCallback(PointerEventData p_data)
    {
        Function.PurchaseManager.Instance.RestorePurchases();
    }
}
