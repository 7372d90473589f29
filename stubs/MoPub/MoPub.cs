// Stand-in for the MoPub ads SDK for Unity (MoPub, MoPubManager): no ad ever fills; interstitial and banner
// requests answer failed on the next frame. The MoPubAdPosition enum is src's own (src/MoPub.cs).
using System;
using UnityEngine;
#pragma warning disable CS0067 // no ad ever loads, so most events never fire

public static class MoPub
{
    private const string NoFill = "No ad fill";

    public static void loadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void loadBannerPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void requestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        ServiceStandIns.NextFrame.Run(() => MoPubManager.RaiseInterstitialFailed(NoFill));
    }

    public static void showInterstitialAd(string adUnitId)
    {
        // The real SDK shows a loaded interstitial and raises its shown event; this stub only logs
        // and raises no event.
        Debug.Log("MoPub: no interstitial loaded for " + adUnitId);
    }

    /// <param name="position">src's own MoPubAdPosition (src/MoPub.cs).</param>
    public static void createBanner(string adUnitId, Enum position)
    {
        ServiceStandIns.NextFrame.Run(() => MoPubManager.RaiseAdFailed(NoFill));
    }

    public static void showBanner(string adUnitId, bool shouldShow)
    {
    }
}

public static class MoPubManager
{
    public static event Action<string> onInterstitialLoadedEvent;
    public static event Action<string> onInterstitialFailedEvent;
    public static event Action<string> onInterstitialShownEvent;
    public static event Action<string> onInterstitialClickedEvent;
    public static event Action<string> onInterstitialDismissedEvent;
    public static event Action<string> onInterstitialExpiredEvent;
    public static event Action<float> onAdLoadedEvent;
    public static event Action<string> onAdFailedEvent;

    internal static void RaiseInterstitialFailed(string errorMessage)
    {
        var handler = onInterstitialFailedEvent;
        if (handler != null)
        {
            handler(errorMessage);
        }
    }

    internal static void RaiseAdFailed(string errorMessage)
    {
        var handler = onAdFailedEvent;
        if (handler != null)
        {
            handler(errorMessage);
        }
    }
}
