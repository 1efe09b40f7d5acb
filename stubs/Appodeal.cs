// Stand-in for the Appodeal ads SDK: an ad service, not rebuilt. No ad is shown; each call prints
// one line.
using System;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;

        public static void disableLocationPermissionCheck() => Console.WriteLine("Appodeal: location permission check disabled");
        public static void initialize(string appKey, int adTypes) => Console.WriteLine("Appodeal: initialize " + adTypes);

        public static bool show(int adTypes)
        {
            Console.WriteLine("Appodeal: show " + adTypes + " (no ad in this build)");
            return false;
        }
    }
}
