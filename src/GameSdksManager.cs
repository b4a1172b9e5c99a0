/*
 * Connects the game to Facebook login and app links, the Together ad SDK and AppsFlyer purchase
 * tracking. Awake starts all three SDKs and Start preloads ads. All callers share static state:
 * the Facebook init flag, the app link, a flag raised once any video has loaded, and the music
 * setting saved while an ad pauses the game. AdsShow pauses the game, installs the caller's
 * callbacks on the ad SDK and resumes when the ad fails or closes; banners never pause.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class GameSdksManager : MonoBehaviour
{

    /// <summary>
    /// Raised only in the FB.Init completion callback and read through isFbInit.
    /// </summary>
    static bool _isFbInit;
    /// <summary>
    /// Callback signatures for callers; the TGSDK handlers that AdsShow installs pass their scene,
    /// name, award and error values to these unchanged.
    /// </summary>
    public delegate void OnFBLogin(bool success,string id);
    public delegate void OnAdClose(string scene,string name,bool award);
    public delegate void OnAdShowSuccess(string scene,string name);
    public delegate void OnAdShowFailed(string scene,string name,string error);
    public delegate void OnAdClick(string scene,string name);       
    

	/// <summary>
	/// Holds the Url of the FB.GetAppLink result and stays null until that request answers.
	/// </summary>
	static string appLinkUrl;


    //ios appKey
    const string ADS_APP_ID = "YOUR_TGSDK_APP_ID";  

    //游戏横幅 首页场景--ios
    const string ads_banner_mainView = "YOUR_BANNER_MAINVIEW_SCENE_ID";

    //结算界面横幅 结算页广告--ios
    const string ads_banner_overView = "YOUR_BANNER_OVERVIEW_SCENE_ID";

    //奖励视频 首页场景--ios
    const string ads_rewardVideo_mainView = "YOUR_REWARDVIDEO_MAINVIEW_SCENE_ID";

    //奖励视频-- 结算界面双倍金币场景ios
    const string ads_rewardVideo_overView = "YOUR_REWARDVIDEO_OVERVIEW_SCENE_ID";

    //奖励视频 --宝箱奖励场景ios
    const string ads_rewardVideo_box = "YOUR_REWARDVIDEO_BOX_SCENE_ID";

    //奖励视频 -幸运抽奖场景ios
    const string ads_rewardVido_lottery = "YOUR_REWARDVIDEO_LOTTERY_SCENE_ID";

    //奖励视频 
    const string ads_rewardVide_reviveView = "YOUR_REWARDVIDEO_REVIVEVIEW_SCENE_ID";

    //插屏视频 结算界面双倍金币场景ios
    const string ads_table_overView = "YOUR_INTERSTITIAL_OVERVIEW_SCENE_ID";



    static bool isvideoReady = false;



    /// <summary>
    /// MusicSwitch value saved by SetPause(true) and written back by SetPause(false).
    /// </summary>
    static int _recordMusicSwitch;


    /// <summary>
    /// Unity calls Awake before Start, so the ad SDK is initialized here before AdsPreload runs.
    /// </summary>
    private void Awake()
    {
       
        AdsInit();
        FacebookInit();
        AppsFlyerInit();
    }

    void Start()
    {
        AdsPreload();
    }
    public static bool isFbInit
    {
        get
        {
            return _isFbInit;
        }
    }


    const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    const string APPSFLYER_APP_ID = "YOUR_APPSFLYER_APP_ID";
	

    /// <summary>
    /// FB初始化
    /// </summary>
    public static void FacebookInit(){
        // The first callback runs when initialization completes; the second gets whether Unity is
        // being hidden and only logs it.
        FB.Init(
            () =>
            {
                Debug.Log("FB.AppId: " + FB.AppId);
                Debug.Log("FB.GraphApiVersion: " + FB.GraphApiVersion);
                _isFbInit = true;
                FBGetAPPLinkUrl();
            },
            isUnityShutDown =>
            {
                Debug.Log("FB OnHideUnity： " + isUnityShutDown);
            }
        );
    }



    private static void FBGetAPPLinkUrl()
    {
        FB.GetAppLink(result =>
        {
            Debug.Log(result.RawResult);
            appLinkUrl = result.Url;
            
        });
    }


    /// <summary>
    /// FB登录
    /// </summary>
    /// <param name="onFbLogin">On fb login.</param>
    public static void FBLogin (OnFBLogin onFbLogin=null)
	{
		var perms = new List<string> () {
			"public_profile",
			"email",
			"user_friends"
		};
		// If FB.IsLoggedIn is true afterwards, the callback gets true and the user id of the
		// current access token; otherwise it gets false and null. Nothing is reported when no
		// callback was given.
		FB.LogInWithReadPermissions (perms, result => {
			if (FB.IsLoggedIn) {
				if (onFbLogin != null)
					onFbLogin (true, AccessToken.CurrentAccessToken.UserId);
			} else {
				if (onFbLogin != null)
					onFbLogin (false, null);
			}
		});
	}
    #region 广告

    /// <summary>
    /// Maps each ADScene value to its scene id constant; a value with no case falls to the default.
    /// </summary>
    private static string getSceneId(ADScene p_scene)
    {
        switch (p_scene)
        {
            case ADScene.banner_mainView:
                return ads_banner_mainView;
            case ADScene.banner_overView:
                return ads_banner_overView;
            case ADScene.rewardVideo_mainView:
                return ads_rewardVideo_mainView;
            case ADScene.rewardVideo_overView:
                return ads_rewardVideo_overView;
            case ADScene.rewardVideo_box:
                return ads_rewardVideo_box;
            case ADScene.rewardVideo_reviveView:
                return ads_rewardVide_reviveView;
            case ADScene.rewardVideo_lottery:
                return ads_rewardVido_lottery;
            case ADScene.table_overView:
                return ads_table_overView;
            default:
                return string.Empty;
        }
    }


    public static void AdsInit()
    {
        Together.TGSDK.Initialize(ADS_APP_ID);
    }

    public static void AdsPreload()
    {
        Together.TGSDK.PreloadAd();
        //--------预加载广告相关回调
        Together.TGSDK.PreloadAdSuccessCallback = (string ret) =>
        {
            Debug.LogError("--------->广告配置数据获取成功<---------");
        };

        Together.TGSDK.PreloadAdFailedCallback = (string error) =>
        {
            Debug.LogError("--------->广告配置数据获取失败<---------");
        };

        // Raising isvideoReady here is what lets AdsShow get past its readiness check.
        Together.TGSDK.AwardVideoLoadedCallback = (string ret) =>
        {
            isvideoReady = true;
            Debug.LogError("--------->奖励视频广告已经准备好<---------");
        };
        Together.TGSDK.InterstitialVideoLoadedCallback = (string ret) =>
        {
            // Either loaded video sets isvideoReady, and nothing shown resets it.
            isvideoReady = true;
            Debug.LogError("--------->插屏视频广告已经准备好<---------");
        };
        Together.TGSDK.InterstitialLoadedCallback = (string ret) =>
        {
            Debug.LogError("--------->静态插屏广告已经准备好<---------");
        };
    }

    /// <summary>
    /// Pausing saves the current MusicSwitch, sets it to 1 and sets timeScale to 0. Resuming sets
    /// timeScale to 1, whatever it was before the pause, and restores the saved switch.
    /// </summary>
    static void SetPause(bool p_pause)
    {
        if (p_pause)
        {
            _recordMusicSwitch = AudioManager.Instance.MusicSwitch;
            AudioManager.Instance.MusicSwitch = 1;
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            AudioManager.Instance.MusicSwitch = _recordMusicSwitch;
        }
    }

    /// <summary>
    /// Each call assigns the SDK's static handlers again, so later ad events reach only the
    /// callbacks of the most recent call.
    /// </summary>
    public static void AdsShow(ADScene p_scene, OnAdClose close_callback, OnAdShowSuccess success_callback = null, OnAdShowFailed fail_callback = null, OnAdClick click_callback = null)
    {
        
        // Remove-ads suppresses only the interstitial scene here, so rewardVideo_box still shows
        // with REMOVE_ADS at 1. If GameDataManager.Instance is missing, the ad is not suppressed.
        if (p_scene == ADScene.table_overView && GameDataManager.Instance && GameDataManager.Instance.gameData.REMOVE_ADS == 1)
        {
            return;
        }

        // The game is paused before the readiness check, which is why the not-ready branch below
        // resumes it.
        SetPause(true);
        //--------添加广告相关回调
        Together.TGSDK.AdShowSuccessCallback = (string scene, string name) =>
        {
            if (success_callback != null)
                success_callback(scene, name);
        };

        // If no video has loaded yet, fail_callback receives scene and name "0", the game resumes
        // at once and no ad is shown.
        if (!isvideoReady)
        {
            if (fail_callback != null)
                fail_callback("0", "0", "预加载广告视频广告失败");
            SetPause(false);
            return;
        }

        // Both the failure handler and the close handler resume the game, so either way the ad
        // ends, the pause is lifted.
        Together.TGSDK.AdShowFailedCallback = (string scene, string name, string error) =>
        {
            Debug.LogError("--------->广告播放失败<---------");
            if (fail_callback != null)
                fail_callback(scene, name, error);
            SetPause(false);
        };

        Together.TGSDK.AdCloseCallback = (string scene, string name, bool award) =>
        {
            Debug.LogError("--------->用户关闭广告<---------");
            if (close_callback != null)
                close_callback(scene, name, award);
            SetPause(false);
        };

        Together.TGSDK.AdClickCallback = (string scene, string name) =>
        {
            if (click_callback != null)
                click_callback(scene, name);
        };
        Together.TGSDK.ShowAd(getSceneId(p_scene));
    }

    /// <summary>
    /// Configures and shows a banner without pausing the game; type is passed by its enum name, and
    /// position, size and interval go to SetBannerConfig unchanged.
    /// </summary>
    public static void BannerShow(ADScene p_scene, BannerType type, float x, float y, float width, float height, int interval)
    {
        // Unlike AdsShow, remove-ads blocks every banner scene here.
        if (GameDataManager.Instance && GameDataManager.Instance.gameData.REMOVE_ADS == 1)
        {
            return;
        }
        Together.TGSDK.SetBannerConfig(getSceneId(p_scene), type.ToString(), x, y, width, height, interval);
        // The config above is applied even when CouldShowAd returns false; only the ShowAd call is
        // skipped.
        if (Together.TGSDK.CouldShowAd(getSceneId(p_scene)))
            Together.TGSDK.ShowAd(getSceneId(p_scene));
    }

    public static void BannerClose(ADScene p_scene)
    {
        Together.TGSDK.CloseBanner(getSceneId(p_scene));
    }

   public static void TestAdsShow()
    {
    }

    #endregion

    

    public static void AppsFlyerInit()
    {
        AppsFlyer.setAppsFlyerKey(APPSFLYER_DEV_KEY);
        AppsFlyer.setAppID("YOUR_APP_BUNDLE_ID");
        AppsFlyer.init(APPSFLYER_DEV_KEY, "AppsFlyerTrackerCallbacks");
    }

    /// <summary>
    /// Reports one purchase with cost as the revenue and the currency fixed to USD. For example,
    /// cost "0.99" sends af_revenue "0.99" and af_quantity "1".
    /// </summary>
    public static void SendPurchaseEvent(string cost)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_currency", "USD");
        eventValues.Add("af_revenue", cost);
        eventValues.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", eventValues);
    }
}
