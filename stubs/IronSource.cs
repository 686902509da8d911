// Plain stand-in for the IronSource ads SDK: no ads here; written from the game's calls.
// Init and loads succeed; a loaded interstitial shows at once (opened, closed); after init a rewarded
// video is always available and shows at once (opened, started, ended, rewarded, closed); banners load
// and are destroyed. Each call is logged. Handlers on destroyed objects are skipped.
#pragma warning disable CS0067 // events src subscribes to that never fire here
using System;
using UnityEngine;

/// <summary>
/// IronSource.Agent's calls raise the matching IronSourceEvents events at once, inside the same
/// call, where the SDK delivers them later from its native side; the agent keeps only two flags,
/// rewardedReady set by init and interstitialReady set by loadInterstitial and cleared by
/// showInterstitial.
/// </summary>
public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();

    public override string ToString()
    {
        return "BANNER";
    }
}

public enum IronSourceBannerPosition
{
    TOP
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString()
    {
        return "IronSourceError " + code + ": " + description;
    }
}

public class IronSourcePlacement
{
    public readonly string placementName;
    public readonly string rewardName;
    public readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }
}

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    /// <summary>
    /// A handler whose target is not a UnityEngine.Object, such as a static method or a plain
    /// object, counts as live; a Unity object counts only while Unity's overloaded null check says
    /// it has not been destroyed.
    /// </summary>
    static bool Live(Delegate h)
    {
        UnityEngine.Object o = h.Target as UnityEngine.Object;
        return ReferenceEquals(o, null) || o != null;
    }

    static void Raise(Action a)
    {
        if (a != null)
            foreach (Action h in a.GetInvocationList())
                if (Live(h))
                    h();
    }

    static void Raise<T>(Action<T> a, T value)
    {
        if (a != null)
            foreach (Action<T> h in a.GetInvocationList())
                if (Live(h))
                    h(value);
    }

    internal static void BannerLoaded()
    {
        Raise(onBannerAdLoadedEvent);
    }

    internal static void InterstitialReady()
    {
        Raise(onInterstitialAdReadyEvent);
    }

    internal static void InterstitialShown()
    {
        Raise(onInterstitialAdOpenedEvent);
        Raise(onInterstitialAdClosedEvent);
    }

    internal static void InterstitialShowFailed(IronSourceError error)
    {
        Raise(onInterstitialAdShowFailedEvent, error);
    }

    internal static void RewardedAvailable(bool available)
    {
        Raise(onRewardedVideoAvailabilityChangedEvent, available);
    }

    internal static void RewardedShown(IronSourcePlacement placement)
    {
        Raise(onRewardedVideoAdOpenedEvent);
        Raise(onRewardedVideoAdStartedEvent);
        Raise(onRewardedVideoAdEndedEvent);
        Raise(onRewardedVideoAdRewardedEvent, placement);
        Raise(onRewardedVideoAdClosedEvent);
    }

    internal static void RewardedShowFailed(IronSourceError error)
    {
        Raise(onRewardedVideoAdShowFailedEvent, error);
    }
}

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    bool rewardedReady;
    bool interstitialReady;

    static void Log(string message)
    {
        Debug.Log("IronSource: " + message);
    }

    public void setUserId(string id)
    {
        Log("setUserId " + id);
    }

    public void init(string appKey, params string[] adUnits)
    {
        Log("init " + appKey + " [" + string.Join(", ", adUnits) + "]");
        rewardedReady = true;
        IronSourceEvents.RewardedAvailable(true);
    }

    public void shouldTrackNetworkState(bool track)
    {
        Log("shouldTrackNetworkState " + track);
    }

    public void validateIntegration()
    {
        Log("validateIntegration");
    }

    public void setAdaptersDebug(bool enabled)
    {
        Log("setAdaptersDebug " + enabled);
    }

    public void onApplicationPause(bool isPaused)
    {
        Log("onApplicationPause " + isPaused);
    }

    public void loadInterstitial()
    {
        Log("loadInterstitial");
        interstitialReady = true;
        IronSourceEvents.InterstitialReady();
    }

    public bool isInterstitialReady()
    {
        Log("isInterstitialReady " + interstitialReady);
        return interstitialReady;
    }

    public void showInterstitial()
    {
        Log("showInterstitial");
        if (!interstitialReady)
        {
            IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        interstitialReady = false;
        IronSourceEvents.InterstitialShown();
    }

    public bool isRewardedVideoAvailable()
    {
        Log("isRewardedVideoAvailable " + rewardedReady);
        return rewardedReady;
    }

    public void showRewardedVideo()
    {
        Log("showRewardedVideo");
        if (!rewardedReady)
        {
            IronSourceEvents.RewardedShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        // rewardedReady is never cleared here, so every call after init shows and rewards again
        // with the same fixed placement.
        IronSourceEvents.RewardedShown(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        Log("loadBanner " + size + " " + position);
        IronSourceEvents.BannerLoaded();
    }

    public void destroyBanner()
    {
        Log("destroyBanner");
    }
}
