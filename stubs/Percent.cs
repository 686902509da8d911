// Plain stand-in for Percent, the maker's own kit (cross promotion, tracking, game id, UUID):
// no server here; each call is logged and answered plainly. Written from the game's calls.
using UnityEngine;

namespace Percent
{
    public static class Config
    {
        public const int GAME_ID = 0;
    }

    public static class UUIDLoader
    {
        public static bool hasUUID()
        {
            Debug.Log("Percent: hasUUID false");
            return false;
        }

        public static string tryGetUUID()
        {
            return string.Empty;
        }
    }

    public static class CrossPromotion
    {
        public static void showAds()
        {
            Debug.Log("Percent: CrossPromotion.showAds");
        }

        public static bool isInterstitialShowable()
        {
            return true;
        }

        public static void reportShowInterstitial()
        {
            Debug.Log("Percent: CrossPromotion.reportShowInterstitial");
        }
    }
}

namespace Percent.Event
{
    /// <summary>The kit's event tracker, a component on the game's service objects.</summary>
    public class PercentTracker : MonoBehaviour
    {
        public void triggerSeeAdsInterstitial()
        {
            Debug.Log("PercentTracker: see ads interstitial");
        }

        public void triggerSeeAdsReward()
        {
            Debug.Log("PercentTracker: see ads reward");
        }

        public void triggerInAppPurchase(string productId)
        {
            Debug.Log("PercentTracker: in-app purchase " + productId);
        }
    }
}
