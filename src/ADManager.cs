using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Percent;
using Percent.Event;

/// <summary>
/// Single persistent ad and analytics service; later copies destroy themselves in Awake.
/// </summary>
public class ADManager : MonoBehaviour
{
    public static ADManager Instance;

    private bool isShowBanner = false;
    PercentTracker tracker;

    private enum BannerState
    {
        SHOW,
        HIDE
    }


    private const string AndroidID = "YOUR_IRONSOURCE_ANDROID_APP_KEY";
    private const string IosID = "YOUR_IRONSOURCE_IOS_APP_KEY";
#if UNITY_IOS
    private const string AppKey = IosID;
#else
    private const string AppKey = AndroidID;
#endif

    [SerializeField]
    private GoogleAnalyticsV3 googleAnalytics;

    UnityEvent onReward = new UnityEvent();

    private int inGameSceneIndex = 1;
    private int currentSceneIndex = -1;

    private BannerState bannerState = BannerState.HIDE;

    /// <summary>
    /// Read in Awake: field initialisers run during object construction, where Unity doesn't allow
    /// most engine API calls.
    /// </summary>
    private string uniqueUserId;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            uniqueUserId = SystemInfo.deviceUniqueIdentifier;
            DontDestroyOnLoad(gameObject);
            tracker = gameObject.AddComponent<PercentTracker>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        InitAD();
        if (googleAnalytics != null)
            googleAnalytics.StartSession();
    }

    public void InitAD()
    {   
        IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
        if(!IsNoAds())
        {
            IronSource.Agent.init(ADManager.AppKey, IronSourceAdUnits.REWARDED_VIDEO,
           IronSourceAdUnits.BANNER, IronSourceAdUnits.INTERSTITIAL);
        }
        else
        {
            // With ad removal only rewarded video is initialised, so rewarded offers still work.
            IronSource.Agent.init(ADManager.AppKey, IronSourceAdUnits.REWARDED_VIDEO);
       }        
        
        IronSource.Agent.shouldTrackNetworkState(true);
        IronSource.Agent.validateIntegration();
        

        IronSource.Agent.setAdaptersDebug(false);


        if (!IsNoAds())
        {
            InitBanner();
            InitInterstitial();
            InitRewardedVideo();
        }
        else
        {
            InitRewardedVideo();
        }
        
        // Scene index is tracked so the banner loop can tell the in-game scene (build index 1)
        // from others.
        SceneManager.sceneLoaded += OnLevelWasLoaded_V_5_4_0;
    }

    void InitBanner()
    {
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
    }

    void InitInterstitial()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        // Loads the first interstitial up front; later loads follow each close or a failed show
        // attempt.
        IronSource.Agent.loadInterstitial();
    }

    void InitRewardedVideo()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }


    public void ShowInterstitialAd()
    {
        Debug.Log("crossmotion : " + CrossPromotion.isInterstitialShowable());
        Debug.Log("isInterstitialReady : " + IronSource.Agent.isInterstitialReady());
        Debug.Log("isInterstitialShowable : " + CrossPromotion.isInterstitialShowable());
        Debug.Log("IsNoAds : " + IsNoAds());

        // Shows only when an ad is loaded, cross-promotion pacing allows it and ads aren't
        // removed; otherwise it requests a load so a later call can show one.
        if (IronSource.Agent.isInterstitialReady() && CrossPromotion.isInterstitialShowable() && !IsNoAds())
        {
            IronSource.Agent.showInterstitial();
            CrossPromotion.reportShowInterstitial();
        }
        else if(!IsNoAds())
        {
            IronSource.Agent.loadInterstitial();
        }
    }

    void startBannerCoroutine()
    {
        StartCoroutine(setStatusOfBanner());
    }

    /// <summary>
    /// Polls every 1.5 s: the banner follows isShowBanner only in the in-game scene and is
    /// destroyed elsewhere. bannerState keeps load and destroy from being repeated.
    /// </summary>
    IEnumerator setStatusOfBanner()
    {
        if(IsNoAds())
        {
            yield break;
        }
        WaitForSeconds wait = new WaitForSeconds(1.5f);

        while (true)
        {
            Debug.Log("banner routine");
            if (currentSceneIndex.Equals(inGameSceneIndex))
            {
                if (isShowBanner && bannerState.Equals(BannerState.HIDE))
                {
                    IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
                    bannerState = BannerState.SHOW;
                    Debug.Log("banner show");
                }
                else if (!isShowBanner && bannerState.Equals(BannerState.SHOW))
                {
                    IronSource.Agent.destroyBanner();
                    bannerState = BannerState.HIDE;
                    Debug.Log("banner hide");
                }
            }
            else
            {
                if (bannerState.Equals(BannerState.SHOW))
                {
                    IronSource.Agent.destroyBanner();
                    bannerState = BannerState.HIDE;
                    Debug.Log("banner hide");
                }
            }
            yield return wait;
        }
    }

    /// <summary>
    /// 배너 광고를 띄워준다.
    /// </summary>
    public void ShowBanner()
    {

        Debug.Log("!! ShowBanner !!");
        Debug.Log("isNoADS = " +  IsNoAds());

        if (IsNoAds())
        {
            return;
        }
        Debug.Log("Request Banner");
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
    }

    /// <summary>
    /// 배너 광고를 없앤다
    /// </summary>
    public void HideBanner()
    {
        Debug.Log("!! HideBanner !!");
        Debug.Log("Destroy Banner");
        IronSource.Agent.destroyBanner();
    }

    void OnLevelWasLoaded_V_5_4_0(Scene scene, LoadSceneMode mode)
    {
        currentSceneIndex = scene.buildIndex;
    }

    /// <summary>
    /// 보상 동영상을 보여준다.
    /// 
    /// onReward : 보상 광고가 끝난 후 실행될 함수( 예 : delegate () { });)
    /// </summary>
    public void ShowRewardedVideo(UnityEngine.Events.UnityAction onReward)
    {
        // Only the latest callback is kept, so an earlier pending reward can't fire for this ad.
        this.onReward.RemoveAllListeners();
        this.onReward.AddListener(onReward);

        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            // With no video ready the SDK is initialised again and a show is tried at once.
            IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
            IronSource.Agent.init(ADManager.AppKey, IronSourceAdUnits.REWARDED_VIDEO);
            IronSource.Agent.showRewardedVideo();
        }
    }

    public bool IsNoAds()
    {
        // Reads the stored ad-removal purchase flag.
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(Shared.IsNoAds());
    }

    #region INTERSTITAL_AD_EVENT
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
    }

    void InterstitialAdShowSucceededEvent()
    {

    }

    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log(error);
    }

    void InterstitialAdClickedEvent()
    {

    }

    /// <summary>
    /// A fresh interstitial is loaded after each close so the next show has one ready.
    /// </summary>
    void InterstitialAdClosedEvent()
    {
        IronSource.Agent.loadInterstitial();
    }

    void InterstitialAdReadyEvent()
    {



    }

    void InterstitialAdOpenedEvent()
    {
        tracker.triggerSeeAdsInterstitial();
    }
    #endregion

    #region REWARDED_AD_EVENT
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        onReward.Invoke();
    }

    #endregion
    #region BANNER_AD_EVENT
    //Invoked when Banner loading process succeeded.
    void BannerAdLoadedEvent()
    {

    }
    //Invoked when Banner loading process failed.
    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log(error);

    }
    //Invoked when end user clicked on the Banner ad
    void BannerAdClickedEvent()
    {

    }
    //Notifies the presentation of a full screen content following user click
    void BannerAdScreenPresentedEvent()
    {

    }

    void BannerAdScreenDismissedEvent()
    {

    }

    void BannerAdLeftApplicationEvent()
    {

    }
    #endregion
    #region VIDEO_AD_EVENTS

    void RewardedVideoAdOpenedEvent()
    {


    }
    // Indicates that the ad has closed
    void RewardedVideoAdClosedEvent()
    {
        tracker.triggerSeeAdsReward();

    }
    //Invoked when there is a change in the ad availability status.
    //- @param - available - value will change to true when rewarded videos are available.
    //          Value will change to false when no videos are available.
    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
    }

    // The user started to view the rewarded video.
    void RewardedVideoAdStartedEvent()
    {

    }

    // The user completed to view the rewarded video.
    void RewardedVideoAdEndedEvent()
    {

    }

    // The rewarded video ad was failed to show.
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {


        Debug.Log(error);
    }
    #endregion

    #region APPLICATION_PAUSE
    void OnApplicationPause(bool isPaused)
    {
        // The ironSource SDK must be told about app pause and resume.
        IronSource.Agent.onApplicationPause(isPaused);
    }
    #endregion
}
