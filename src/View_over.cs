/*
 * Drives the end-of-level panel that appears after a level is won or lost. On enable it fills in
 * the gold rewards, the win or fail text and the boss progress bar. It also starts a coroutine
 * that lays out a strip of level numbers and, after a win, slides that strip one step along. While
 * the panel is up it shows a banner ad, and from level 15 onward it may show a full-screen ad. The
 * two collect buttons close the banner and this panel, reopen the main view, clear the level and
 * spawn gold; the doubled button first requires a rewarded video. Disabling the panel saves game
 * data and may open the first tutorial.
 */
using System.Collections;
using LFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_over : MonoBehaviour
{
    public GameObject bt_get;
    public GameObject bt_get_double;
    public GameObject bt_shake;
    public Text text_gold;
    public Text text_gold_double;
    public Text text_level_current;
    public Text text_level_last;
    public Text text_level_next;
    public Text text_level_next_next;
    public Image bossTag;

    public Image prograssBar;
    public GameObject text_level_win;
    public Text text_level_fail;

    public GameObject level000_obj;
    public GameObject level001_obj;
    public GameObject level002_obj;
    public GameObject level003_obj;
    public GameObject level004_obj;

    public GameObject level_X;

    /// <summary>
    /// Banner rectangle in screen pixels, computed once in Awake and passed to BannerShow on every
    /// enable.
    /// </summary>
    private float _bannerWidth;
    private float _bannerHeight;
    private float _bannerX;
    private float _bannerY;

    /// <summary>
    /// Vector3.zero means the slot positions have not been captured yet. LevelAnimation records the
    /// slot positions as placed in the scene on its first run, and every later run resets the slots
    /// from these values.
    /// </summary>
    private Vector3 _levelPos0 = Vector3.zero;
    private Vector3 _levelPos1;
    private Vector3 _levelPos2;
    private Vector3 _levelPos3;
    private Vector3 _levelPos4;

    /// <summary>
    /// Side slots are drawn at 0.55 scale and the highlighted slot at full scale; the win animation
    /// swaps these scales between slots two and three.
    /// </summary>
    private Vector3 _levelScale_min = new Vector3(0.55f, 0.55f, 0.55f);
    private Vector3 _levelScale_max = Vector3.one;

    private void Awake()
    {
        UGUIEventListener.Get(bt_get).onPointerClick += Click_Get_Callback;
        UGUIEventListener.Get(bt_get_double).onPointerClick += Click_GetDouble_Callback;
        UGUIEventListener.Get(bt_shake).onPointerClick += Click_Shake_Callback;

        // The banner keeps a 300:250 shape. On a 1080x1920 portrait screen the ratio is 0.5625, so
        // the width is 0.8*1080=864, the height is 250*864/300=720 and x is 540-432=108. Wider
        // screens above 0.7 use 45% of the width instead. The y value is the same fixed fraction
        // of screen height in both cases.
        if ((float)Screen.width / Screen.height > 0.7f)
        {
            _bannerWidth = Screen.width * 0.45f;
            _bannerHeight = 250 * (_bannerWidth / 300);
            _bannerX = Screen.width / 2f - _bannerWidth / 2;
            _bannerY = (Screen.height * 0.3518518519f);
        }
        else
        {
            _bannerWidth = Screen.width * 0.8f;
            _bannerHeight = 250 * (_bannerWidth / 300);
            _bannerX = Screen.width / 2f - _bannerWidth / 2;
            _bannerY = (Screen.height * 0.3518518519f);
        }
    }

    /// <summary>
    /// Resets the four level slots to their captured positions and scales, then fills them with
    /// numbers around UNLOCK_LEVEL_COUNT. On a win, it waits, stamps level_X over the finished
    /// level and slides the strip forward.
    /// </summary>
    IEnumerator LevelAnimation()
    {
        if (_levelPos0 == Vector3.zero)
        {
            _levelPos0 = level000_obj.transform.localPosition;
            _levelPos1 = level001_obj.transform.localPosition;
            _levelPos2 = level002_obj.transform.localPosition;
            _levelPos3 = level003_obj.transform.localPosition;
            _levelPos4 = level004_obj.transform.localPosition;
        }

        // With UNLOCK_LEVEL_COUNT 5, the slots read 3, 4, 5 and 6, and the current slot shows 4,
        // one below the count.
        text_level_current.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 1).ToString();
        text_level_last.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 2).ToString();
        text_level_next.text = GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT.ToString();
        text_level_next_next.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT + 1).ToString();

        // There is no previous level to show while the current slot shows level 1 or less.
        text_level_last.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 2);
        // The next two slots are hidden once the count reaches the number of entries in the level
        // config, so there are no numbers past the last configured level.
        text_level_next.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT < ConfigLoadManager.levelConfig.dict.Count);
        text_level_next_next.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT < ConfigLoadManager.levelConfig.dict.Count);

        // The boss tag follows the level in the current slot. The count>1 guard keeps the lookup
        // at level 1 or higher; at count 1 or lower the tag keeps whatever state it already had.
        if(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT>1)
        {
            bossTag.gameObject.SetActive(!(ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 1).bossid == 0));
        }

        // These resets run on every enable, before any wait, so a panel reopened while an earlier
        // slide was under way starts again from the scene layout.
        level_X.SetActive(false);

        level001_obj.transform.localPosition = _levelPos1;
        level002_obj.transform.localPosition = _levelPos2;
        level003_obj.transform.localPosition = _levelPos3;
        level004_obj.transform.localPosition = _levelPos4;
        level001_obj.transform.localScale = _levelScale_min;
        level002_obj.transform.localScale = _levelScale_max;
        level003_obj.transform.localScale = _levelScale_min;
        level004_obj.transform.localScale = _levelScale_min;

        if (LevelManager.Instance.levelSettle == SettleType.Win)
        {
            // The level_X stamp appears after 1 s, shrinking from 3x to 1.5x in 0.5 s. The slide
            // waits until that stamp finishes.
            yield return new WaitForSeconds(1.0f);
            level_X.SetActive(true);
            level_X.transform.localScale = new Vector3(3, 3, 3);
            iTween.ScaleTo(level_X, new Vector3(1.5f, 1.5f, 1.5f), 0.5f);
            yield return new WaitForSeconds(0.5f);

            // 请求下一关的数据
            if (ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT) != null)
            {
                bossTag.gameObject.SetActive(!(ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT).bossid == 0));
            }

            // Each slot moves over 2 s in local space to the position of the slot before it, so
            // the whole strip shifts one place toward the slot zero position.
            iTween.MoveTo(level001_obj, iTween.Hash("position", _levelPos0, "time", 2, "islocal", true));
            iTween.MoveTo(level002_obj, iTween.Hash("position", _levelPos1, "time", 2, "islocal", true));
            iTween.MoveTo(level003_obj, iTween.Hash("position", _levelPos2, "time", 2, "islocal", true));
            iTween.MoveTo(level004_obj, iTween.Hash("position", _levelPos3, "time", 2, "islocal", true));

            // Slot two shrinks and slot three grows in 1 s, which moves the highlight onto the
            // next level.
            iTween.ScaleTo(level002_obj, _levelScale_min, 1.0f);
            iTween.ScaleTo(level003_obj, _levelScale_max, 1.0f);
        }

    }

    void OnEnable()
    {
        text_gold.text = God.Instance.BigIntToString(LevelManager.Instance.get_gold_count);
        // The doubled button actually offers three times the gold, the same factor that
        // AdCloseCallback pays out.
        text_gold_double.text = God.Instance.BigIntToString(LevelManager.Instance.get_gold_count * 3);

        // The coroutine starts before the win or fail texts are set. Its first part runs at once,
        // up to its first wait.
        StartCoroutine(LevelAnimation());

        if (LevelManager.Instance.levelSettle == SettleType.Win)
        {
            text_level_win.gameObject.SetActive(true);
            text_level_fail.gameObject.SetActive(false);
        }
        else
        {
            text_level_win.gameObject.SetActive(false);
            text_level_fail.gameObject.SetActive(true);
            // levelProgress runs from 0 to 100. At 30 the fail text reports a boss HP of 70, and
            // the bar below fills to 0.7.
            int t_bossHp = 100 - LevelManager.Instance.levelProgress;
            text_level_fail.text = string.Format(God.Instance.GetString(59), t_bossHp);
        }

        prograssBar.fillAmount = 1.0f - LevelManager.Instance.levelProgress / 100f;

        GameSdksManager.BannerShow(ADScene.banner_overView, BannerType.TGBannerMediumRectangle, _bannerX, _bannerY, _bannerWidth, _bannerHeight, 30);

        // The plain collect button stays hidden for 2 s, so the doubled-reward button is the only
        // choice at first.
        bt_get.gameObject.SetActive(false);
        Invoke("EnableGet", 2.0f);

        // The full-screen ad is shown only on levels 15 and above whose count is a multiple of 3,
        // such as 15, 18 and 21.
        if (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT>= 15)
        {
            if (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT % 3 == 0)
            {
                GameSdksManager.AdsShow(ADScene.table_overView, null, null, null, null);
            }
        }

    }

    private void EnableGet()
    {
        bt_get.gameObject.SetActive(true);
    }

    /// <summary>
    /// The first time this panel closes, teach[0] is set to 1 before the tutorial opens, so that
    /// tutorial appears only once. Data is saved on every close.
    /// </summary>
    void OnDisable()
    {
        if (GameDataManager.Instance.gameData.teach[0] == 0)
        {
            GameDataManager.Instance.gameData.teach[0] = 1;
            View_teach.Instance.SetTeach(0);
        }

        GameDataManager.Instance.Save();
    }

    /// <summary>
    /// Closes the banner, swaps this panel for the main view, clears the level and then spawns the
    /// base gold amount on the main view.
    /// </summary>
    void Click_Get_Callback(PointerEventData p_eventData)
    {
        GameSdksManager.BannerClose(ADScene.banner_overView);
        AudioManager.Instance.Play("Sound_ui_dianji");
        gameObject.SetActive(false);
        UIMananger.Instance.view_main.gameObject.SetActive(true);

        LevelManager.Instance.ClearLevel();
        GoldAnimation.Instance.CreatedGold_MainView(LevelManager.Instance.get_gold_count);
    }

    /// <summary>
    /// The reward is not given here. It waits for the ad's close callback.
    /// </summary>
    void Click_GetDouble_Callback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GameSdksManager.AdsShow(ADScene.rewardVideo_overView, AdCloseCallback, null, null, null);
    }

    void Click_Shake_Callback(PointerEventData p_data)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
    }

    /// <summary>
    /// The banner is closed whether or not the video paid out. If no reward is given, this panel
    /// stays open with its buttons still usable.
    /// </summary>
    void AdCloseCallback(string scene, string name, bool award)
    {
        GameSdksManager.BannerClose(ADScene.banner_overView);

        if (award)
        {
            gameObject.SetActive(false);
            UIMananger.Instance.view_main.gameObject.SetActive(true);

            LevelManager.Instance.ClearLevel();
            GoldAnimation.Instance.CreatedGold_MainView(LevelManager.Instance.get_gold_count * 3);
        }
    }
}
