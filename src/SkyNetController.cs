/*
 * Ad, purchase, leaderboard, achievement and Google Play calls sit behind one persistent
 * MonoBehaviour that branches on Application.platform. On iOS it calls the AggregationAdsSDK video
 * and interstitial classes, on Android it forwards to PrironorSDKForAndroid, often by Java method
 * name through mJo, and in the editor it logs or simulates. Awake keeps the first instance as a
 * scene-surviving singleton and, guarded by the static hasInit flag, initialises ads and adds a
 * PrironorCallbackListener. Ad outcomes reach game code through static events raised by the iOS
 * SDK listener delegates or by the public RewardCallback and RewardFailedCallback methods.
 */
using AggregationAdsSDK;
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class SkyNetController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake only when initialisation runs, as a component on this same GameObject, so
    /// it is destroyed together with it.
    /// </summary>
    [HideInInspector]
    public PrironorCallbackListener prironorListener;
    public bool GoogleSignIn;
    /// <summary>
    /// Passed to both iOS InitSDK calls in InitAdSDK; the Android init calls do not take it.
    /// </summary>
    public string appkey = "YOUR_APP_KEY";
    public delegate void RewardSuccessHandler(string message);
    /// <summary>
    /// These events are static so that the static SDK listener delegates can raise them;
    /// SetRewardFunc and SetCannotRewardFunc replace subscribers rather than adding them.
    /// </summary>
    public static event RewardSuccessHandler RewardSuccessEvent;
    public delegate void RewardFailHandler(string message);
    public static event RewardFailHandler RewardFailEvent;
    /// <summary>
    /// Raised with an empty string when the iOS interstitial is shown or dismissed, so the block id
    /// is not passed on.
    /// </summary>
    public static event Action<string> InterstitialAdPresentEvent;
    public static event Action<string> InterstitialAdDismissEvent;
    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject.
    /// </summary>
    private static SkyNetController instance = null;
    /// <summary>
    /// Seeded from PlayerData.AdEnable in Awake and changed by SetInterstitialSwitch; only
    /// ShowInterstitialAd reads it.
    /// </summary>
    private bool isInterstitialAdEnabled = true;
    public static bool hasInit = false;
    /// <summary>
    /// Handed as one array to the iOS video SDK at init; the Android init calls take no ids.
    /// </summary>
    public static string[] blockids = { "YOUR_VIDEO_BLOCK_ID_1",
                                         "YOUR_VIDEO_BLOCK_ID_2",
                                         "YOUR_VIDEO_BLOCK_ID_3",
                                         "YOUR_VIDEO_BLOCK_ID_4"};
    /// <summary>
    /// Only element 0 is used, to preload the iOS interstitial in Awake.
    /// </summary>
    public static string[] blockidspic = { "YOUR_INTERSTITIAL_BLOCK_ID" };

    public static SkyNetController Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// 视频广告的回调函数
    /// </summary>
    private static AggregationVideoAd.VideoAdListener OCPVideoAdListener = delegate (string msg, string blockid) {
        if (msg == "AggregationVideoAdCanSendReward") 
        {
            if (RewardSuccessEvent != null)
            {
                RewardSuccessEvent(msg);
            }
        }
        else if (msg == "AggregationVideoAdCannotSendReward")
        {
            if (RewardFailEvent != null)
            {
                RewardFailEvent(msg);
            }
        }
        else if (msg == "PlayVideoAdError")
        {
            Debug.Log("adsdk:PlayErrorCallback--" + blockid);
        }
    };

    /// <summary>
    /// 插页广告的回调函数
    /// </summary>
    private static AggregationInterstitialAd.AdInterstitialListener OCPIAdInterstitialistener = delegate (string interstitialCallbackFunction, string blockid)
    {
        if (interstitialCallbackFunction == "AggregationInterstitialDismissScreen")
        {
            if (InterstitialAdDismissEvent != null)
                InterstitialAdDismissEvent(string.Empty);
            Debug.Log("插页被关闭");
        }
        else if (interstitialCallbackFunction == "AggregationInterstitialPresentScreen")
        {
            if (InterstitialAdPresentEvent != null)
                InterstitialAdPresentEvent(string.Empty);
            Debug.Log("插页展示成功");
        }
    };

    void Awake()
    {
        // Runs before the singleton check, so a duplicate instance reads the setting too and is
        // then destroyed.
        isInterstitialAdEnabled = Singleton<PlayerData>.Instance.AdEnable;
        // Unity's bool conversion on Object is false for a destroyed instance, so a new controller
        // takes over if the earlier one has been destroyed.
        if (instance)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            // hasInit is static and outlives destroyed instances, so a replacement instance does
            // not initialise the SDK again and its prironorListener stays null.
            if (hasInit == false)
            {
                hasInit = true;
                InitAdSDK(blockids, SkyNetController.blockidspic[0]);
                InitSDK();
                prironorListener = this.gameObject.AddComponent<PrironorCallbackListener>();

            }
        }
    }

    /// <summary>
    /// 初始化聚合广告SDK,包括视频广告、插页广告。可按照需要选择是否调用
    /// </summary>
    /// <param name="blockidArray">视频广告blockid</param>
    /// <param name="blockidsp">插页广告blockid</param>
    public void InitAdSDK(string[] blockidArray, string blockidsp)
    {
        // On iOS, Preload fetches the interstitial that ShowInterstitialAd later displays with
        // ShowCache, and the listener delegates are attached here.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("adsdk:InitAdSDK");
            AggregationVideoAd.InitSDK(appkey, blockidArray);
            AggregationInterstitialAd.InitSDK(appkey);
            AggregationVideoAd.SetVideoAdListener (OCPVideoAdListener);
            AggregationInterstitialAd.Preload(blockidsp);
            AggregationInterstitialAd.SetInterstitialListener(OCPIAdInterstitialistener);
        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.Log("OSXEditor simulate InitAdSDK");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Both parameters are ignored on Android; the Java side is asked by method name to
            // init video and page ads.
            Debug.Log("Android InitAdSDK");
            PrironorSDKForAndroid.GetInstance().mJo.Call("InitAdSDK");
            PrironorSDKForAndroid.GetInstance().mJo.Call("InitAdSDK_Page");
        }
    }

    /// <summary>
    /// The outcome does not come back as a return value; it arrives through RewardSuccessEvent or
    /// RewardFailEvent.
    /// </summary>
    public void ShowVideoAd(string blockid)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AggregationVideoAd.Show(blockid);
        }
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the macOS or Windows editor, the reward is granted immediately with the message
            // "test", so reward flows can run without an ad.
            if (RewardSuccessEvent != null)
                RewardSuccessEvent("test");
            Debug.Log("OSXEditor simulate ShowVideoAd");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("android ShowVideoAd");
            PrironorSDKForAndroid.GetInstance().mJo.Call("Show", blockid);
        }
    }

    /// <summary>
    /// 视频广告是否可播放
    /// </summary>
    /// <returns>true 可播</returns>
    /// <returns>false 不可播</returns>
    public bool IsAdPlayable(string blockid)
    {
        Debug.Log("IsAdPlayable==blockid:" + blockid);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AggregationVideoAd.IsAvailable(blockid))
            {
                return true;
            }
            return false;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("android IsAdPlayable");
            // Call<bool> invokes the named Java method with the block id and returns its boolean
            // result.
            return PrironorSDKForAndroid.GetInstance().mJo.Call<bool>("GetCacheReady", blockid);
        }
    // Every platform other than iOS and Android reports true, including the editors where
    // ShowVideoAd simulates a reward.
    return true;
}


    /// <summary>
    /// 展示插页（高级原生）
    /// </summary>
    /// <param name="blockid">插页广告blockid</param>
    public void ShowInterstitialAd(string blockid)
    {
        Debug.Log("ShowInterstitialAd:" + blockid);
        Debug.Log("isInterstitialAdEnabled:" + isInterstitialAdEnabled);
        // When this is false, nothing is shown on any platform and only the two log lines above
        // run.
        if (isInterstitialAdEnabled)
        {
            Debug.Log("isInterstitialAdEnabled:true");
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Debug.Log("ShowInterstitialAd RuntimePlatform.IPhonePlayer");

                AggregationInterstitialAd.ShowCache(blockid);
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                Debug.LogWarning("OSXEditor simulate ShowInterstitialAd");
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("android ShowInterstitialAd");
                PrironorSDKForAndroid.GetInstance().mJo.Call("ShowInterstitialAd", blockid);
            }
        }
    }
    //用户奖励点数接口函数回调
    public void SetRewardFunc(RewardSuccessHandler callback)
    {
        // Clearing the event first makes the null check always pass, so the event ends up holding
        // exactly this callback; any earlier subscriber is dropped, and passing null leaves no
        // handler.
        RewardSuccessEvent = null;
        if (RewardSuccessEvent == null)
        {
            RewardSuccessEvent = callback;
        }
    }

    //用户奖励点数接口函数回调
    public void SetCannotRewardFunc(RewardFailHandler callback)
    {
        // Same replace-not-add rule as SetRewardFunc, applied to the failure event.
        RewardFailEvent = null;
        if (RewardFailEvent == null)
        {
            RewardFailEvent = callback;
        }
    }

    public void InitSDK()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
     // GetInstance is called only for its side effect; the returned Android helper is discarded.
     PrironorSDKForAndroid.GetInstance();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public void PayProduct(string productId)
    {
        Debug.Log("购买道具:" + productId);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Purchases are forwarded only on Android; on other platforms this method only logs.
            PrironorSDKForAndroid.GetInstance().PayProduct(productId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }

    }
    
    public void Restore()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        
    }

    /// <summary>
    /// Public flag read by GetProductInfo, which does nothing while it is true; nothing in this
    /// class sets it.
    /// </summary>
    public bool hasGetProductInfo = false;
    public void GetProductInfo()
    {
        if (hasGetProductInfo == false)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PrironorSDKForAndroid.GetInstance().GetProductInfo();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
        }
    }

    /// <summary>
    /// This and the following leaderboard, achievement, exit and Google Play methods are static, so
    /// they work without Instance. Each one acts only on Android and otherwise just logs.
    /// </summary>
    public static void InitGameCenter()
    {
        Debug.Log("InitGameCenter");
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public static void ShowLeaderBoard()
    {

        Debug.Log("Show Leader Board");
        if (Application.platform == RuntimePlatform.Android)
        {
            PrironorSDKForAndroid.GetInstance().ShowLeaderBoard();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public static void CommitScoreLeaderBoard(int score)
    {
        Debug.Log("Commit Score Leader Board");
        if (Application.platform == RuntimePlatform.Android)
        {
            PrironorSDKForAndroid.GetInstance().CommitScoreLeaderBoard(score);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public static void ShowAchievements()
    {
        Debug.Log("Show Achievements");
        if (Application.platform == RuntimePlatform.Android)
        {
            PrironorSDKForAndroid.GetInstance().ShowAchievements();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public static void UnlockAchievements(string aid)
    {
        Debug.Log("Unlock Achievements");
        if (Application.platform == RuntimePlatform.Android)
        {
            PrironorSDKForAndroid.GetInstance().UnlockAchievements(aid);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public static void UnlockAchievementsSteps(string aid, int numSteps)
    {
        Debug.Log("Unlock Achievements Steps");
        if (Application.platform == RuntimePlatform.Android)
        {
            // The step count is forwarded to the Android helper unchanged.
            PrironorSDKForAndroid.GetInstance().UnlockAchievementsSteps(aid, numSteps);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public static void ShowGameExit()
    {
        Debug.Log("Show Game Exit");
        if (Application.platform == RuntimePlatform.Android)
        {
            PrironorSDKForAndroid.GetInstance().ShowGameExit();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// Returns false on every platform except Android, where the helper answers.
    /// </summary>
    public static bool GetGooglePlayIsConnected()
    {
        Debug.Log("Get Google Play Is Connected");
        if (Application.platform == RuntimePlatform.Android)
        {
            return PrironorSDKForAndroid.GetInstance().GetGooglePlayIsConnected();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }

        return false;
    }

    public static void GooglePlaySignIn()
    {
        Debug.Log("Google Play Sign In");
        if (Application.platform == RuntimePlatform.Android)
        {
            PrironorSDKForAndroid.GetInstance().GooglePlaySignIn();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public static void GooglePlaySignOut()
    {
        Debug.Log("Google Play Sign Out");
        if (Application.platform == RuntimePlatform.Android)
        {
            PrironorSDKForAndroid.GetInstance().GooglePlaySignOut();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// 开启或取消插页广告
    /// </summary>
    public void SetInterstitialSwitch(bool isON)
    {
        // Takes effect from the next ShowInterstitialAd call; PlayerData.AdEnable is not updated
        // here.
        isInterstitialAdEnabled = isON;
    }

    //视频回调
    public void RewardCallback(string blockid)
    {
        if (RewardSuccessEvent != null)
        {
            RewardSuccessEvent(blockid);
        }
    }
    /// <summary>
    /// Counterpart of RewardCallback for the failure event, with the same null check and the block
    /// id as the message.
    /// </summary>
    public void RewardFailedCallback(string blockid)
    {
        if (RewardFailEvent != null)
        {
            RewardFailEvent(blockid);
        }
    }
}
