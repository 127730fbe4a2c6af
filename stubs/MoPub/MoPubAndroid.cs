// Stand-in for the MoPub ads plugin for Android (MoPubAndroid and MoPubAndroidManager). An ad service is not
// rebuilt here: in this plain stand-in an interstitial request is answered "loaded" on a later frame, and
// showing it only logs its ad unit id, as there is no ad to show.
using System;
using UnityEngine;

public static class MoPubAndroid
{
    private static string loadedInterstitial = null;

    public static void requestInterstitalAd(string adUnitId)
    {
        Engine.Post(() =>
        {
            loadedInterstitial = adUnitId;
            MoPubAndroidManager.RaiseInterstitialLoaded();
        });
    }

    public static void showInterstitalAd()
    {
        if (loadedInterstitial == null)
        {
            Debug.Log("MoPub: no interstitial loaded");
            return;
        }
        Debug.Log("MoPub: interstitial shown: " + loadedInterstitial);
        loadedInterstitial = null;
    }

    // No banner is ever created here, so there is none to hide or destroy.
    public static void hideBanner(bool shouldHide)
    {
    }

    public static void destroyBanner()
    {
    }

    // Chartboost is never shown here; hiding answers "hidden" on a later frame all the same.
    public static void HideChartboostAd()
    {
        Engine.Post(MoPubAndroidManager.RaiseChartboostHide);
    }
}

public static class MoPubAndroidManager
{
    public static event Action onInterstitialLoadedEvent;
    public static event Action onChartboostHideEvent;
#pragma warning disable 0067 // Declared for the scripts, raised by nothing here: requests never fail, no banner, no click, no Chartboost ad.
    public static event Action onInterstitialFailedEvent;
    public static event Action onAdLoadedEvent;
    public static event Action onAdClickedEvent;
    public static event Action onChartboostShownEvent;
#pragma warning restore 0067

    internal static void RaiseInterstitialLoaded() { onInterstitialLoadedEvent?.Invoke(); }
    internal static void RaiseChartboostHide() { onChartboostHideEvent?.Invoke(); }
}
