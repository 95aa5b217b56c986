// Stand-in for the ad networks: Unity Ads (UnityEngine.Advertisements) and the AdMob controller.
// No ad is fetched or shown; a video is ready while the device is online, and each ad shown is
// printed.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string appId, bool testMode)
        {
            initialized = true;
        }

        public static bool isReady()
        {
            return isReady(null);
        }

        public static bool isReady(string zoneId)
        {
            return initialized && Engine.online;
        }

        public static void Show()
        {
            Show(null);
        }

        public static void Show(string zoneId)
        {
            Console.WriteLine("Unity Ads: shows the " + (zoneId ?? "unnamed") + " video");
        }
    }
}

public class AndroidAdMobController
{
    public static AndroidAdMobController instance { get; } = new AndroidAdMobController();

    public void ShowInterstitialAd()
    {
        Console.WriteLine("AdMob: shows an interstitial ad");
    }
}
