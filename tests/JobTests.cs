/*
 * Drives the whole game through a scripted host. Each test loads a fresh scene with its own
 * temporary save folder and feeds typed commands such as start, hit, wait and click through
 * GameScene.Run. It then reads singletons, scene objects and the SDK logs to check the outcome.
 * GameTest holds the shared helpers, and JobTests covers the features one by one: flight, fire,
 * props, revive, escort, weapons, menus, ads and analytics. Every test goes through static
 * singletons and Time.timeScale, so parallel runs are switched off and one test's scene cannot
 * change another's.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene as the host lays it out, a fresh saved game each time, and the host's typed commands.</summary>
public abstract class GameTest
{
    /// <summary>
    /// Without a path, each call makes a new folder under the temp directory named by a fresh Guid,
    /// so no test sees another's save. Passing back the returned path reloads that same save, as
    /// the settings test does to check that a choice persists.
    /// </summary>
    protected static string Load(bool mobile = false, string dataPath = null)
    {
        dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "shmup-test-" + Guid.NewGuid());
        GameScene.Load(dataPath, mobile);
        return dataPath;
    }

    /// <summary>
    /// Commands run strictly in the given order, so "wait" lines placed between others let timed
    /// effects play out before the next command.
    /// </summary>
    protected static void Run(params string[] lines) { foreach (string l in lines) GameScene.Run(l); }
    protected static Player Ship { get { return PlayerManager.Instance.player; } }
    protected static GameData Data { get { return GameDataManager.Instance.gameData; } }
    protected static GameObject Find(string name) { return Host.Find(name, true); }
    protected static bool Open(string name) { return Find(name).activeSelf; }
    protected static string Label(string name) { return Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Counts bullets by object name. In the menu test the count is zero after ReleaseBullets, so
    /// bullets handed back to the pool are not counted.
    /// </summary>
    protected static int Bullets(string name) { return Host.FindAll<UbhBullet>().Count(b => b.name == name); }
    /// <summary>
    /// Returns every bullet to the pool so that a later count starts from zero.
    /// </summary>
    protected static void ReleaseBullets() { foreach (UbhBullet b in Host.FindAll<UbhBullet>()) UbhObjectPool.instance.ReleaseBullet(b); }

    /// <summary>
    /// Compares by straight-line distance. With the default 0.05, a point that is off by 0.04 on
    /// each of two axes (about 0.057 in total) fails.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
    }
}

public class JobTests : GameTest
{
    /// <summary>
    /// One "start" must open a level, close the main view, set the ship at its normal position
    /// firing, put weapon bullets in the scene and log "StartLevel level1" as the last Umeng event.
    /// </summary>
    [Fact]
    public void StartButtonStartsALevel()
    {
        Load();
        Run("start");
        Assert.True(LevelManager.Instance.leveling);
        Assert.False(Open("View_main"));
        Near(PlayerUIAnimation.POSITION_PLAYER_Normal, Ship.transform.position);
        Assert.True(Ship.GetComponent<UbhShotCtrl>().shooting);
        Assert.True(Bullets("WuQiBullet") > 0);
        Assert.Equal("StartLevel level1", Umeng.Analytics.Sent.Last());
    }

    /// <summary>
    /// The key command moves the ship to a fixed expected point. A longer rightward press then has
    /// to stop exactly on MAX_WORLD.x, which checks the clamp.
    /// </summary>
    [Fact]
    public void KeyboardFlightIsNormalisedAndClamped()
    {
        Load();
        Run("start", "key 1 1 0.5");
        Near(new Vector3(2.83f, -0.17f, 0), Ship.transform.position);
        Run("key 1 0 2");
        Assert.Equal(God.Instance.MAX_WORLD.x, Ship.transform.position.x);
    }

    /// <summary>
    /// The touch and drag commands are given in screen pixels. After the finger lifts, the black
    /// pause view must not open at once. Holding at the top edge for 0.1 s and then 1 s more pins y
    /// to MAX_WORLD.y. A later release opens the pause view, and a new touch closes it.
    /// </summary>
    [Fact]
    public void TouchFlightFollowsTheDragAndPauses()
    {
        Load(mobile: true);
        Run("start", "touch 540 960", "drag 594 1056");
        Near(new Vector3(0.5625f, -2f, 0), Ship.transform.position);
        Run("release");
        Assert.False(Open("view_gameBlack"));
        Run("touch 540 0");
        Host.SetMouse(true, new Vector3(540, 1920, 0));
        Host.Step(0.1f);
        Near(new Vector3(0.5625f, 2f, 0), Ship.transform.position);
        Run("wait 1");
        Assert.Equal(God.Instance.MAX_WORLD.y, Ship.transform.position.y);
        Run("release");
        Assert.True(Open("view_gameBlack"));
        Run("touch 540 960");
        Assert.False(Open("view_gameBlack"));
    }

    /// <summary>
    /// The 5WayShot starts with 3 bullets and a 0.2 s after-delay. Picking up ShotSpeed_FanBei
    /// raises both its bullet count and its way count to 6.
    /// </summary>
    [Fact]
    public void ShipFireFollowsConfigAndProps()
    {
        Load();
        Run("start");
        UbhNwayShot t_shot = Ship.transform.Find("5WayShot").GetComponent<UbhNwayShot>();
        Assert.Equal(3, t_shot.m_bulletNum);
        Assert.Equal(0.2f, Ship.GetComponent<UbhShotCtrl>().m_shotList[0].m_afterDelay, 3);
        Assert.Same(Ship.bulletType_normal, t_shot.m_bulletPrefab);
        Run("hit ShotSpeed_FanBei");
        Assert.Equal(6, t_shot.m_bulletNum);
        Assert.Equal(6, t_shot.m_wayNum);
    }

    /// <summary>
    /// An enemy bullet hit leaves no EnemyBulletRoot bullet in the scene and opens the revive view.
    /// Right after a revive an enemy hit is ignored, but 5.1 s later it opens the revive view
    /// again.
    /// </summary>
    [Fact]
    public void EnemyBulletIsPooledAndHitsUnlessShielded()
    {
        Load();
        Run("start", "hit EnemyBullet");
        Assert.Equal(0, Bullets("EnemyBulletRoot"));
        Assert.True(Open("View_revive"));
        Assert.True(Find("sanJiao_death").activeSelf);
        Find("View_revive").SetActive(false);
        LevelManager.Instance.Revive();
        Run("hit Enemy");
        Assert.False(Open("View_revive"));
        Run("wait 5.1", "hit Enemy");
        Assert.True(Open("View_revive"));
    }

    /// <summary>
    /// Two Box hits count only once, play the "Prop" clip, spawn the MagicNovaBlue effect and leave
    /// no Prop in the scene. A box dropped later must still be there 9.5 s on.
    /// </summary>
    [Fact]
    public void PropPickupCountsABoxOnceAndHoldsTheRest()
    {
        Load();
        Run("start", "hit Box", "hit Box");
        Assert.Equal(1, LevelManager.Instance.get_box_count);
        Assert.Equal("Prop", AudioManager.Instance.GetComponent<AudioSource>().clip.name);
        Assert.NotNull(Host.Find("MagicNovaBlue"));
        Assert.Empty(Host.FindAll<Prop>());
        Run("hit HuoLi_QiangHua");
        Assert.True(PropManager.Instance.ContainProp(PropType.HuoLi_QiangHua));
        Assert.Same(Ship.bulletType_qiangHua, Ship.transform.Find("5WayShot").GetComponent<UbhNwayShot>().m_bulletPrefab);
        Run("wait 3", "drop Box", "wait 9.5");
        Assert.Single(Host.FindAll<Prop>());
    }

    /// <summary>
    /// One second after death the countdown label reads "4". Clicking revive closes the view, shows
    /// wuAnimation and restarts fire. A second death left to run out for 6.1 s ends the level as
    /// Fail on View_over. At both points the last banner config must not be all zeros.
    /// </summary>
    [Fact]
    public void ReviveCountsDownOrRevivesAfterAVideo()
    {
        Load();
        Run("start", "hit Enemy", "wait 1");
        Assert.Equal("4", Label("text_time"));
        Assert.False(Together.TGSDK.Sent.Last(c => c.StartsWith("SetBannerConfig")).EndsWith(" 0 0 0 0"));
        Run("click bt_revive");
        Assert.False(Open("View_revive"));
        Assert.True(Find("wuAnimation").activeSelf);
        Assert.True(Ship.GetComponent<UbhShotCtrl>().shooting);
        Run("wait 5.1", "hit Enemy", "wait 6.1");
        Assert.False(LevelManager.Instance.leveling);
        Assert.Equal(SettleType.Fail, LevelManager.Instance.levelSettle);
        Assert.True(Open("View_over"));
        Assert.False(Together.TGSDK.Sent.Last(c => c.StartsWith("SetBannerConfig")).EndsWith(" 0 0 0 0"));
    }

    /// <summary>
    /// One second after the summon, the escort is shooting within 4 units of the ship. A win must
    /// clear player_2, hide the escort and drop the summon prop.
    /// </summary>
    [Fact]
    public void EscortShipFiresFollowsAndLeaves()
    {
        Load();
        Run("start", "hit ZhaoHuanDuiYou", "wait 1");
        Player t_escort = PlayerManager.Instance.player_2;
        Assert.True(t_escort.GetComponent<UbhShotCtrl>().shooting);
        Assert.True(Vector3.Distance(t_escort.transform.position, Ship.transform.position) <= 4f);
        Run("win");
        Assert.Null(PlayerManager.Instance.player_2);
        Assert.False(t_escort.gameObject.activeSelf);
        Assert.False(PropManager.Instance.ContainProp(PropType.ZhaoHuanDuiYou));
    }

    /// <summary>
    /// A recycled ship is handed back by the next Create of the same type, reactivated and moved to
    /// the new position, so Assert.Same holds.
    /// </summary>
    [Fact]
    public void CreateReusesARecycledShip()
    {
        Load();
        PlayerManager.Instance.Create(PlayerType.Player2, Vector3.zero);
        Player t_first = PlayerManager.Instance.player_2;
        PlayerManager.Instance.Recycle(t_first);
        PlayerManager.Instance.Create(PlayerType.Player2, Vector3.one);
        Assert.Same(t_first, PlayerManager.Instance.player_2);
        Assert.True(t_first.gameObject.activeSelf);
        Near(Vector3.one, t_first.transform.position);
    }

    /// <summary>
    /// The support weapon type is read from FUWUQI_POOL[0] when RefreshWuQi runs. The WuQi002
    /// spawns half a unit below the ship. After the ship moves left for half a second and then
    /// rests half a second, the weapon sits on the ship's position.
    /// </summary>
    [Fact]
    public void SupportWeaponComesFromTheSavedChoiceAndFollows()
    {
        Load();
        Data.FUWUQI_POOL[0].PROPERTY_TYPE = (int)WuQiType.WuQI02;
        PlayerManager.Instance.RefreshWuQi();
        Assert.IsType<WuQi002>(PlayerManager.Instance.wuQi);
        Near(Ship.transform.position - new Vector3(0, 0.5f, 0), PlayerManager.Instance.wuQi.transform.position);
        Run("start", "key -1 0 0.5", "wait 0.5");
        Near(Ship.transform.position, PlayerManager.Instance.wuQi.transform.position);
        Assert.True(Bullets("WuQiBullet") > 0);
    }

    /// <summary>
    /// With the loaded config, 200 draws give only WuQI01 or WuQI02, and both of them appear.
    /// </summary>
    [Fact]
    public void RandomGetWuQiPicksByDropWeight()
    {
        Load();
        WuQiType[] t_picks = Enumerable.Range(0, 200).Select(i => PlayerManager.Instance.RandomGetWuQi()).ToArray();
        Assert.All(t_picks, t => Assert.True(t == WuQiType.WuQI01 || t == WuQiType.WuQI02));
        Assert.Contains(WuQiType.WuQI01, t_picks);
        Assert.Contains(WuQiType.WuQI02, t_picks);
    }

    /// <summary>
    /// The level-1 row for WuQI02 is read as strings in this order: shotSpeed, atk, and the two
    /// prices. The enum overload for WuQI08 gives atk "0".
    /// </summary>
    [Fact]
    public void GetConfigWuQiReadsTheArmsRowOfALevel()
    {
        Load();
        ConfigFuWuQi t_config = PlayerManager.Instance.GetConfigWuQi((int)WuQiType.WuQI02, 1);
        Assert.Equal(new[] { "1.2", "40", "200", "300" }, new[] { t_config.shotSpeed, t_config.atk, t_config.price_shotSpeed, t_config.price_atk });
        Assert.Equal("0", PlayerManager.Instance.GetConfigWuQi(WuQiType.WuQI08, 1).atk);
    }

    /// <summary>
    /// After ui02 and then ui03, one second brings the ship to the UI03 position with exactly 5
    /// weapon bullets out. Switching to ui01 and clearing the pool must leave no new bullets over 4
    /// s.
    /// </summary>
    [Fact]
    public void MenuAnimationMovesTheShipAndSwitchesWeaponFire()
    {
        Load();
        Ship.uiAnimation.SetAnimation(PlayerUIAnimationType.ui02);
        Ship.uiAnimation.SetAnimation(PlayerUIAnimationType.ui03);
        Run("wait 1");
        Near(PlayerUIAnimation.POSITION_PLAYER_UI03, Ship.transform.position);
        Assert.Equal(5, Bullets("WuQiBullet"));
        Ship.uiAnimation.SetAnimation(PlayerUIAnimationType.ui01);
        ReleaseBullets();
        Run("wait 4");
        Assert.Equal(0, Bullets("WuQiBullet"));
    }

    /// <summary>
    /// The prop's rise over 0.5 s, measured as t_dy, must be exactly reversed after it touches
    /// Border_up. Taking the drop as 0 s, it is still active at 10.05 s with aniP scaled to zero.
    /// It is gone by 12.55 s. After a win, a new drop ends within 1 unit of the ship within 2 s.
    /// </summary>
    [Fact]
    public void PropsDriftBounceBlinkAndHomeAfterAWin()
    {
        Load();
        Run("start", "drop Box");
        Prop t_prop = Host.FindAll<Prop>().Single();
        Vector3 t_from = t_prop.transform.position;
        Run("wait 0.5");
        float t_dy = t_prop.transform.position.y - t_from.y;
        Host.Trigger(t_prop.gameObject, Find("Border_up"));
        t_from = t_prop.transform.position;
        Run("wait 0.5");
        Assert.Equal(-t_dy, t_prop.transform.position.y - t_from.y, 0.01);
        Run("wait 9.05");
        Assert.True(t_prop.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, t_prop.transform.Find("aniP").localScale);
        Run("wait 2.5");
        Assert.False(t_prop.gameObject.activeSelf);
        Run("drop Box", "win", "wait 2");
        Assert.True(Vector3.Distance(Host.FindAll<Prop>().Single().transform.position, Ship.transform.position) < 1f);
    }

    /// <summary>
    /// The cell is expected to show two of three stars, sprite Image/f3 and the new tag, with its
    /// toggle off. Clicking the toggle turns it on, hides the tag, removes index 0 from
    /// FUWUQI_NEW_POOL and passes 0 to the callback.
    /// </summary>
    [Fact]
    public void WeaponCellShowsItsWeaponAndSelects()
    {
        Load();
        WuQiCellView t_cell = Find("WuQiCell").GetComponent<WuQiCellView>();
        Data.FUWUQI_ID = 1;
        Data.FUWUQI_NEW_POOL.Add(0);
        int t_selected = -1;
        t_cell.SetData(0, Find("Canvas").GetComponent<ToggleGroup>(), new FuWuQiProperty() { PROPERTY_TYPE = 2, hasProperty = new int[2] }, i => t_selected = i);
        Assert.Equal(new[] { true, true, false }, t_cell.stars.Select(s => s.activeSelf));
        Assert.Same(Resources.Load("Image/f3"), Find("image").GetComponent<Image>().sprite);
        Assert.True(t_cell.newTag.activeSelf);
        Assert.False(t_cell.toggle.isOn);
        Run("click toggle");
        Assert.True(t_cell.toggle.isOn);
        Assert.False(t_cell.newTag.activeSelf);
        Assert.Empty(Data.FUWUQI_NEW_POOL);
        Assert.Equal(0, t_selected);
    }

    /// <summary>
    /// With UNLOCK_LEVEL_COUNT 4, the results screen shows levels 3 to 6, and 1500 gold shows as
    /// "1.5K" plus a tripled "4.5K". Taking the plain reward banks 1500. A second run of 100 gold
    /// taken doubled adds 300, giving 1800, which again matches the tripled figure.
    /// </summary>
    [Fact]
    public void ResultsScreenShowsTheLevelAndBanksGold()
    {
        Load();
        Data.UNLOCK_LEVEL_COUNT = 4;
        Run("start", "gold 1500", "progress 40", "win", "wait 2");
        Assert.Equal(new[] { "1.5K", "4.5K", "3", "4", "5", "6" }, new[] { "text_gold", "text_gold_double", "text_level_last", "text_level_current", "text_level_next", "text_level_next_next" }.Select(Label));
        Assert.True(Find("text_level_win").activeSelf);
        Assert.True(Find("bossTag").activeSelf);
        Assert.Equal(0.6f, Find("prograssBar").GetComponent<Image>().fillAmount, 3);
        Run("click bt_get");
        Assert.Equal(1500, (int)Data.GOLD_COUNT);
        Assert.True(Open("View_main"));
        Assert.True(Find("teach0").activeSelf && Open("View_teach"));
        Run("click bt_teach", "start", "gold 100", "win", "click bt_get_double");
        Assert.Equal(1800, (int)Data.GOLD_COUNT);
    }

    /// <summary>
    /// The shake switch must survive a reload of the same save folder. Opened from the main view,
    /// settings show removeAd but not home. Clicking removeAd without a paid purchase leaves
    /// REMOVE_ADS at 0. Clicking the panel itself closes it, and home during a level ends the
    /// level.
    /// </summary>
    [Fact]
    public void SettingsSaveVibrationSwitchSoundCloseAndGoHome()
    {
        string t_path = Load();
        Run("open View_set", "click shake");
        Load(dataPath: t_path);
        Assert.Equal(1, Data.SWITCH_SHOT_SHAKE);
        Run("open View_set");
        Assert.True(Open("removeAd"));
        Assert.False(Open("home"));
        Run("click sound", "click removeAd");
        Assert.Equal(1, AudioManager.Instance.MusicSwitch);
        Assert.Equal(1, AudioManager.Instance.AudioSwitch);
        Assert.Equal(0, Data.REMOVE_ADS);
        Run("click View_set");
        Assert.False(Open("View_set"));
        Run("start", "open View_set", "click home");
        Assert.False(LevelManager.Instance.leveling);
        Assert.True(Open("View_main"));
    }

    /// <summary>
    /// The second dialog, shown at 1 s, restarts the timer. It is still up at 2 s but gone by 2.6
    /// s, so the toast lasts between 1 and 1.6 s after the last call.
    /// </summary>
    [Fact]
    public void ToastStaysOneAndAHalfSeconds()
    {
        Load();
        View_prompt.Instance.ShowDialog("first");
        Run("wait 1");
        View_prompt.Instance.ShowDialog("second");
        Run("wait 1");
        Assert.True(Open("View_prompt"));
        Assert.Equal("second", Label("text"));
        Run("wait 0.6");
        Assert.False(Open("View_prompt"));
    }

    /// <summary>
    /// Tutorial 1 shows only the middle teach panel and freezes time until bt_teach is clicked.
    /// Tutorial 0, clicked away, leaves timeScale at 1.
    /// </summary>
    [Fact]
    public void TutorialPausesUntilClicked()
    {
        Load();
        View_teach.Instance.SetTeach(1);
        Run("wait 0.3");
        Assert.Equal(new[] { false, true, false }, View_teach.Instance.teachs.Select(t => t.activeSelf));
        Assert.Equal(0f, Time.timeScale);
        Run("click bt_teach");
        Assert.False(Open("View_teach"));
        Assert.Equal(1f, Time.timeScale);
        View_teach.Instance.SetTeach(0);
        Run("click bt_teach", "wait 0.3");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TimeLevelPanelCloses()
    {
        Load();
        Run("open View_timeLevel", "click bt_close");
        Assert.False(Open("View_timeLevel"));
    }

    [Fact]
    public void BounceInReplaysEachTimeItIsEnabled()
    {
        Load();
        Transform t_panel = Find("View_timeLevel").transform;
        for (int i = 0; i < 2; i++)
        {
            t_panel.gameObject.SetActive(true);
            Assert.Equal(new Vector3(0.1f, 0.1f, 0.1f), t_panel.localScale);
            Run("wait 0.3");
            Assert.Equal(Vector3.one, t_panel.localScale);
            t_panel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A reward video holds timeScale at 0 until it closes. Within 0.1 s it must have awarded,
    /// restored time and left MusicSwitch at 0. With REMOVE_ADS set to 1, neither an interstitial
    /// nor a banner may send anything to TGSDK.
    /// </summary>
    [Fact]
    public void FullScreenAdPausesAndMutesUntilItCloses()
    {
        Load();
        bool t_award = false;
        GameSdksManager.AdsShow(ADScene.rewardVideo_mainView, (s, n, a) => t_award = a);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, AudioManager.Instance.MusicSwitch);
        Run("wait 0.1");
        Assert.True(t_award);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, AudioManager.Instance.MusicSwitch);
        Data.REMOVE_ADS = 1;
        int t_calls = Together.TGSDK.Sent.Count;
        GameSdksManager.AdsShow(ADScene.table_overView, null);
        GameSdksManager.BannerShow(ADScene.banner_overView, BannerType.TGBannerMediumRectangle, 0, 0, 300, 250, 30);
        Assert.Equal(t_calls, Together.TGSDK.Sent.Count);
    }

    /// <summary>
    /// FBLogin must report failure even though isFbInit is true. A 0.99 purchase is logged to
    /// AppsFlyer as a USD rich event with quantity 1.
    /// </summary>
    [Fact]
    public void FacebookNeverLogsInAndAppsFlyerGetsThePurchase()
    {
        Load();
        Assert.True(GameSdksManager.isFbInit);
        bool? t_success = null;
        GameSdksManager.FBLogin((s, id) => t_success = s);
        Assert.False(t_success);
        Assert.Contains("init YOUR_APPSFLYER_DEV_KEY", AppsFlyer.Sent);
        GameSdksManager.SendPurchaseEvent("0.99");
        Assert.Equal("trackRichEvent af_purchase af_currency=USD,af_revenue=0.99,af_quantity=1", AppsFlyer.Sent.Last());
    }

    /// <summary>
    /// Pause, resume and quit must be the last three Umeng events, in that order.
    /// </summary>
    [Fact]
    public void UmengReportsLevelsPauseResumeAndQuit()
    {
        Load();
        Assert.Equal("Start YOUR_UMENG_APP_KEY GoogleStore", Umeng.Analytics.Sent.Last());
        Run("start", "win");
        Assert.Equal("FinishLevel level1", Umeng.Analytics.Sent.Last());
        Host.Broadcast("OnApplicationPause", true);
        Host.Broadcast("OnApplicationPause", false);
        Run("quit");
        Assert.Equal(new[] { "onPause", "onResume", "onKillProcess" }, Umeng.Analytics.Sent.Skip(Umeng.Analytics.Sent.Count - 3));
    }
}
