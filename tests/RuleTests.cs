/*
 * Pins down numeric game rules through tables of inputs and expected results, one row per case.
 * Most rows are checked in a loop against a single loaded scene, so each row resets what it
 * changes first, such as bullets, props or positions. Tests that change shared config or store
 * state put it back in a finally block, so a failing assert does not leak the change into later
 * tests. Vector3 is aliased to Unity's, because System.Numerics, needed for BigInteger, also
 * defines one.
 */
using System.Linq;
using System.Numerics;
using LFramework;
using UnityEngine;
using Xunit;
using Vector3 = UnityEngine.Vector3;

public class RuleTests : GameTest
{
    /// <summary>
    /// Each strength level fixes both the WuQi001 bullet size and the WuQi002 shot count. For
    /// example, level 16 gives size 0.8 and 5 × 4 = 20 bullets after 0.65 s. The pool is emptied
    /// before each count so that earlier rows do not add to it.
    /// </summary>
    [Fact]
    public void WeaponLevelTiers()
    {
        Load();
        int[] t_levels = { 7, 8, 16, 24, 32 };
        float[] t_sizes = { 0.4f, 0.6f, 0.8f, 0.9f, 1.0f };
        int[] t_wuQi002Shots = { 2, 3, 4, 5, 7 };
        for (int i = 0; i < t_levels.Length; i++)
        {
            Data.FUWUQI_POOL[0].PROPERTY_STRENGTH_LV = t_levels[i];
            Data.FUWUQI_POOL[0].PROPERTY_TYPE = (int)WuQiType.WuQI01;
            PlayerManager.Instance.RefreshWuQi();
            WuQi001 t_wuQi001 = (WuQi001)PlayerManager.Instance.wuQi;
            t_wuQi001.WuQiActive(true);
            Assert.Equal(Vector3.one * t_sizes[i], t_wuQi001.shotCtrl02.m_shotList[0].m_shotObj.bulletSize);

            Data.FUWUQI_POOL[0].PROPERTY_TYPE = (int)WuQiType.WuQI02;
            PlayerManager.Instance.RefreshWuQi();
            ReleaseBullets();
            PlayerManager.Instance.wuQi.WuQiActive(true);
            Run("wait 0.65");
            Assert.Equal(5 * t_wuQi002Shots[i], Bullets("WuQiBullet"));
        }
    }

    /// <summary>
    /// ClearProps runs before each row so that only that row's props are held. Gold alone gives the
    /// gold bullet, and gold with QiangHua gives the double bullet.
    /// </summary>
    [Fact]
    public void BulletPrefabFollowsHeldProps()
    {
        Load();
        Run("start");
        UbhNwayShot t_shot = Ship.transform.Find("5WayShot").GetComponent<UbhNwayShot>();
        PropType[][] t_held = { new[] { PropType.DianShiChengJin }, new[] { PropType.DianShiChengJin, PropType.HuoLi_QiangHua } };
        GameObject[] t_expected = { Ship.bulletType_gold, Ship.bulletType_double };
        for (int i = 0; i < t_held.Length; i++)
        {
            PropManager.Instance.ClearProps();
            foreach (PropType t in t_held[i]) PropManager.Instance.GetProp(t);
            Assert.Same(t_expected[i], t_shot.m_bulletPrefab);
        }
    }

    /// <summary>
    /// The escort is placed straight below the ship and given one 0.05 s step. At a distance of 6
    /// it closes 40 × 0.05 = 2 units, ending at 4. At 3 it ends at 2.7. At 1.5 it does not move.
    /// </summary>
    [Fact]
    public void EscortSpeedByDistance()
    {
        Load();
        Run("start", "hit ZhaoHuanDuiYou", "wait 0.1");
        Transform t_escort = PlayerManager.Instance.player_2.transform;
        float[] t_distances = { 6f, 3f, 1.5f };
        float[] t_speeds = { 40f, 6f, 0f };
        for (int i = 0; i < t_distances.Length; i++)
        {
            t_escort.position = Ship.transform.position - new Vector3(0, t_distances[i], 0);
            Host.Step(0.05f, 0.05f);
            Assert.Equal(t_distances[i] - t_speeds[i] * 0.05f, Vector3.Distance(t_escort.position, Ship.transform.position), 3);
        }
    }

    /// <summary>
    /// Dragging to the top makes the ship climb from y = -5 for 0.1 s. It climbs to -4.5 at speed 5
    /// while any enemy is listed, and to -1 at speed 40 once none is. The first enemy was added
    /// twice but removed once, and the limit still lifts, so a repeated add does not stack.
    /// </summary>
    [Fact]
    public void SpeedLimitHoldsWhileAnyEnemyIsAdded()
    {
        Load(mobile: true);
        Run("start", "touch 540 960", "drag 540 1920");
        Enemy t_first = new GameObject("Enemy").AddComponent<Enemy>();
        Enemy t_second = new GameObject("Enemy").AddComponent<Enemy>();
        float[] t_expected = { 5f, 5f, 40f };
        System.Action[] t_steps = { () => { Ship.AddSpeedLimit(t_first); Ship.AddSpeedLimit(t_first); Ship.AddSpeedLimit(t_second); },
            () => Ship.RemoveSpeedLimit(t_first), () => Ship.RemoveSpeedLimit(t_second) };
        for (int i = 0; i < t_steps.Length; i++)
        {
            t_steps[i]();
            Ship.transform.position = new Vector3(0, -5, 0);
            Host.Step(0.1f, 0.1f);
            Assert.Equal(-5f + t_expected[i] * 0.1f, Ship.transform.position.y, 3);
        }
    }

    /// <summary>
    /// With all ten weights at zero the pick falls back to WuQI01. Giving only entry 2 a weight of
    /// 15 makes every one of 50 picks WuQI03. The weights are static config shared by later tests,
    /// so they are restored even if an assert fails.
    /// </summary>
    [Fact]
    public void WeightedPickWithZeroWeights()
    {
        Load();
        int[] t_saved = Enumerable.Range(0, 10).Select(i => ConfigLoadManager.limitConfigM.dict[i].drop_probability).ToArray();
        try
        {
            for (int i = 0; i < 10; i++) ConfigLoadManager.limitConfigM.dict[i].drop_probability = 0;
            Assert.Equal(WuQiType.WuQI01, PlayerManager.Instance.RandomGetWuQi());
            ConfigLoadManager.limitConfigM.dict[2].drop_probability = 15;
            Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(WuQiType.WuQI03, PlayerManager.Instance.RandomGetWuQi()));
        }
        finally
        {
            for (int i = 0; i < 10; i++) ConfigLoadManager.limitConfigM.dict[i].drop_probability = t_saved[i];
        }
    }

    /// <summary>
    /// Values are cut, not rounded: 1234 gives "1.23K" and 3456000000 gives "3.45B". There is no
    /// unit above T, so 10^15 shows as "1000T".
    /// </summary>
    [Fact]
    public void BigIntToStringUnits()
    {
        Load();
        BigInteger[] t_values = { 999, 1000, 1234, 1500, 2000000, 3456000000, 1000000000000, BigInteger.Pow(10, 15) };
        string[] t_expected = { "999", "1K", "1.23K", "1.5K", "2M", "3.45B", "1T", "1000T" };
        Assert.Equal(t_expected, t_values.Select(God.Instance.BigIntToString));
    }

    /// <summary>
    /// With the first tutorial marked done, the over view shows an interstitial at levels 15 and 18
    /// but not at 12, 14 or 16. The last row repeats 18 with REMOVE_ADS set and expects no ad. Each
    /// row counts ShowAd calls before and after opening the view.
    /// </summary>
    [Fact]
    public void InterstitialFromLevel15EveryThirdLevelUnlessAdsAreRemoved()
    {
        Load();
        Data.teach[0] = 1;
        int[] t_levels = { 12, 14, 15, 16, 18, 18 };
        bool[] t_shown = { false, false, true, false, true, false };
        for (int i = 0; i < t_levels.Length; i++)
        {
            Data.UNLOCK_LEVEL_COUNT = t_levels[i];
            Data.REMOVE_ADS = i == t_levels.Length - 1 ? 1 : 0;
            int t_before = Together.TGSDK.Sent.Count(c => c == "ShowAd YOUR_INTERSTITIAL_OVERVIEW_SCENE_ID");
            Run("open View_over");
            Find("View_over").SetActive(false);
            Assert.Equal(t_shown[i], Together.TGSDK.Sent.Count(c => c == "ShowAd YOUR_INTERSTITIAL_OVERVIEW_SCENE_ID") > t_before);
        }
    }

    /// <summary>
    /// The music switch must end as it began, both after a shown ad and after a failed one. A
    /// failure must pass its message to the error callback and restore time. The private
    /// isvideoReady flag is reached by name through reflection, so renaming that field makes
    /// GetField return null and SetValue throw. While the flag is false, no ShowAd is sent and no
    /// award is given. The loaded callback makes the next show award again.
    /// </summary>
    [Fact]
    public void AdPauseKeepsMusicOffAndAFailedAdResumes()
    {
        Load();
        AudioManager.Instance.MusicSwitch = 1;
        GameSdksManager.AdsShow(ADScene.rewardVideo_box, null);
        Run("wait 0.1");
        Assert.Equal(1, AudioManager.Instance.MusicSwitch);
        AudioManager.Instance.MusicSwitch = 0;
        string t_error = null;
        GameSdksManager.AdsShow(ADScene.rewardVideo_box, null, null, (s, n, e) => t_error = e);
        Together.TGSDK.AdShowFailedCallback("box", "ad", "no fill");
        Assert.Equal("no fill", t_error);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, AudioManager.Instance.MusicSwitch);

        System.Reflection.FieldInfo t_ready = typeof(GameSdksManager).GetField("isvideoReady", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        t_ready.SetValue(null, false);
        bool t_award = false;
        int t_shows = Together.TGSDK.Sent.Count(c => c.StartsWith("ShowAd"));
        GameSdksManager.AdsShow(ADScene.rewardVideo_box, (s, n, a) => t_award = a, null, (s, n, e) => t_error = e);
        Run("wait 0.1");
        Assert.NotEqual("no fill", t_error);
        Assert.False(t_award);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(t_shows, Together.TGSDK.Sent.Count(c => c.StartsWith("ShowAd")));
        Together.TGSDK.AwardVideoLoadedCallback(string.Empty);
        GameSdksManager.AdsShow(ADScene.rewardVideo_box, (s, n, a) => t_award = a);
        Run("wait 0.1");
        Assert.True(t_award);
    }

    /// <summary>
    /// Without a paid purchase, buying and restoring change nothing and log no AppsFlyer event.
    /// Once marked paid, the purchase sets REMOVE_ADS and logs the revenue, and a restore on a
    /// fresh save sets it again. The paid mark is cleared with a null price in finally, so later
    /// tests start unpaid.
    /// </summary>
    [Fact]
    public void PurchaseIsUnpaidUnlessTheTestPaysIt()
    {
        Load();
        int t_events = AppsFlyer.Sent.Count;
        Function.PurchaseManager.Instance.OnPurchaseClicked(0);
        Function.PurchaseManager.Instance.RestorePurchases();
        Assert.Equal(0, Data.REMOVE_ADS);
        Assert.Equal(t_events, AppsFlyer.Sent.Count);
        AppStore.SetPaidForTest("remove_ads", "0.99");
        try
        {
            Function.PurchaseManager.Instance.OnPurchaseClicked(0);
            Assert.Equal(1, Data.REMOVE_ADS);
            Assert.EndsWith("af_revenue=0.99,af_quantity=1", AppsFlyer.Sent.Last());
            Load();
            Function.PurchaseManager.Instance.RestorePurchases();
            Assert.Equal(1, Data.REMOVE_ADS);
        }
        finally
        {
            AppStore.SetPaidForTest("remove_ads", null);
        }
    }
}
