// Stand-in for the Chartboost SDK (namespace ChartboostSDK), which does not run here: no ad
// network. It logs what it is asked through Debug.Log; showInterstitial reports the ad displayed
// and then, as if the viewer closed it at once, closed. Nothing raises the click, fail or rewarded
// events.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        public static readonly CBLocation MainMenu = new CBLocation("Main Menu");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
    }

#pragma warning disable CS0067 // raised by nothing here
    public static class Chartboost
    {
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void cacheMoreApps(CBLocation location)
        {
            Debug.Log("Chartboost: cacheMoreApps " + location);
        }

        public static void showMoreApps(CBLocation location)
        {
            Debug.Log("Chartboost: showMoreApps " + location);
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost: showInterstitial " + location);
            didDisplayInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
        }
    }
}
