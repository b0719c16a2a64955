// Stands in for the iOS aggregation ad SDK (video and interstitial ads) used by SkyNetController on IPhonePlayer.
// Its answers arrive on the next frame, the way the native SDK calls back later.
using UnityEngine;

namespace AggregationAdsSDK
{
    public static class AggregationVideoAd
    {
        public delegate void VideoAdListener(string msg, string blockid);

        /// <summary>What IsAvailable answers (the host may switch it off).</summary>
        public static bool Available = true;

        private static VideoAdListener listener;

        public static void InitSDK(string appkey, string[] blockids)
        {
            Debug.Log("AggregationVideoAd.InitSDK " + appkey + " " + string.Join(",", blockids ?? new string[0]));
        }

        public static void SetVideoAdListener(VideoAdListener videoAdListener)
        {
            listener = videoAdListener;
        }

        /// <summary>Plays the ad; on the next frame the listener hears "AggregationVideoAdCanSendReward".</summary>
        public static void Show(string blockid)
        {
            Debug.Log("AggregationVideoAd.Show " + blockid);
            Host.Post(() =>
            {
                if (listener != null)
                {
                    listener("AggregationVideoAdCanSendReward", blockid);
                }
            });
        }

        public static bool IsAvailable(string blockid)
        {
            return Available;
        }
    }

    public static class AggregationInterstitialAd
    {
        public delegate void AdInterstitialListener(string fn, string blockid);

        private static AdInterstitialListener listener;

        public static void InitSDK(string appkey)
        {
            Debug.Log("AggregationInterstitialAd.InitSDK " + appkey);
        }

        public static void Preload(string blockid)
        {
            Debug.Log("AggregationInterstitialAd.Preload " + blockid);
        }

        public static void SetInterstitialListener(AdInterstitialListener interstitialListener)
        {
            listener = interstitialListener;
        }

        /// <summary>Shows the cached ad; on the next frame the listener hears it presented, then dismissed.</summary>
        public static void ShowCache(string blockid)
        {
            Debug.Log("AggregationInterstitialAd.ShowCache " + blockid);
            Host.Post(() =>
            {
                if (listener != null)
                {
                    listener("AggregationInterstitialPresentScreen", blockid);
                    listener("AggregationInterstitialDismissScreen", blockid);
                }
            });
        }
    }
}
