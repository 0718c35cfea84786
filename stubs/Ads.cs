// Stand-in for the ad and analytics service. Ads and analytics events are printed as a line; a
// rewarded video is watched to the end at once and raises the completion event.
using System;
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public static event Action onRewardedVideoAdCompletedEvent;

    public string RateUsURL() => "http://studio.example/rate";
    public string MoreFunURL() => "http://studio.example/games";

    internal static void RewardedVideoCompleted() => onRewardedVideoAdCompletedEvent?.Invoke();
}

public static class ConsoliGSSUtills
{
    public static bool adsRemoved;

    static void Show(string ad)
    {
        if (!adsRemoved) Debug.Log("Ad " + ad);
    }

    public static void showBanner() => Show("banner");
    public static void showAd(int id) => Show("interstitial " + id);
    public static void showExitAd() => Show("exit");
    public static void removeAds() => adsRemoved = true;
    public static void logScreen(string screen) => Debug.Log("Analytics " + screen);

    public static void showRewardedVideo()
    {
        Debug.Log("Ad rewarded video watched");
        ConsoliAds.RewardedVideoCompleted();
    }
}
