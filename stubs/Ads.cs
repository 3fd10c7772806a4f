// Stand-ins for the advert services (Unity Ads and the Chartboost SDK), not the services
// themselves: there is no advert network here. Unity Ads is never ready; Chartboost keeps a cached
// flag per location, which a show writes to the log and clears.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() { return false; }
        public static void Show() { Debug.Log("Advertisement shown"); }
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }
        public static void cacheInterstitial(CBLocation location) { cached.Add(location); }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost interstitial shown");
            cached.Remove(location);
        }

        internal static void Clear() { cached.Clear(); }
    }
}
