// Stand-in for the MoPub Unity SDK (MoPubManager's events, MoPubBase's types, MoPubAndroid): no ad server. The SDK
// starts at once; a request loads at once and raises its loaded event, or, when MOPUB_NO_FILL=1, interstitial and
// rewarded requests fail with no fill. Showing an interstitial raises shown, then dismissed (clicked between them
// when MOPUB_CLICK=1); showing a rewarded video raises shown, reward received, closed. GDPR applies to the player
// when MOPUB_GDPR=1; consent stays unknown until it is granted.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class MoPubBase
{
    public enum AdPosition { BottomCenter }
    public enum RewardedNetwork { Facebook, AdMob, AppLovin, IronSource, Vungle }
    public enum AdvancedBidder { Facebook }

    public static class Consent
    {
        public enum Status { Unknown, Consented }
    }

    public class SdkConfiguration
    {
        public string AdUnitId;
        public RewardedNetwork[] NetworksToInit;
        public AdvancedBidder[] AdvancedBidders;
    }
}

public static class MoPubManager
{
    public static Action<string> OnSdkInitializedEvent;
    public static Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static Action OnConsentDialogLoadedEvent, OnConsentDialogShownEvent;
    public static Action<string> OnConsentDialogFailedEvent;

    public static Action<string, float> OnAdLoadedEvent;
    public static Action<string, string> OnAdFailedEvent;
    public static Action<string> OnAdClickedEvent, OnAdExpandedEvent, OnAdCollapsedEvent;

    public static Action<string> OnInterstitialLoadedEvent, OnInterstitialShownEvent, OnInterstitialClickedEvent,
        OnInterstitialDismissedEvent, OnInterstitialExpiredEvent;
    public static Action<string, string> OnInterstitialFailedEvent;

    public static Action<string> OnRewardedVideoLoadedEvent, OnRewardedVideoExpiredEvent, OnRewardedVideoShownEvent,
        OnRewardedVideoClickedEvent, OnRewardedVideoClosedEvent, OnRewardedVideoLeavingApplicationEvent;
    public static Action<string, string> OnRewardedVideoFailedEvent, OnRewardedVideoFailedToPlayEvent;
    public static Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

    internal static void Reset()
    {
        foreach (var field in typeof(MoPubManager).GetFields(BindingFlags.Public | BindingFlags.Static))
            field.SetValue(null, null);
        MoPubAndroid.Reset();
    }
}

public class MoPubAndroid : MoPubBase
{
    static readonly HashSet<string> Loaded = new HashSet<string>();
    static bool NoFill => Environment.GetEnvironmentVariable("MOPUB_NO_FILL") == "1";

    public static Consent.Status CurrentConsentStatus { get; private set; }
    public static bool CanCollectPersonalInfo => IsGdprApplicable == false || CurrentConsentStatus == Consent.Status.Consented;
    public static bool ShouldShowConsentDialog => IsGdprApplicable == true && CurrentConsentStatus == Consent.Status.Unknown;
    public static bool? IsGdprApplicable => Environment.GetEnvironmentVariable("MOPUB_GDPR") == "1";

    internal static void Reset()
    {
        Loaded.Clear();
        CurrentConsentStatus = Consent.Status.Unknown;
    }

    public static class PartnerApi
    {
        public static void GrantConsent()
        {
            var old = CurrentConsentStatus;
            CurrentConsentStatus = Consent.Status.Consented;
            if (old != CurrentConsentStatus)
                MoPubManager.OnConsentStatusChangedEvent?.Invoke(old, CurrentConsentStatus, true);
        }
    }

    public static void InitializeSdk(SdkConfiguration configuration)
    {
        Debug.Log("MoPub SDK started with " + configuration.NetworksToInit.Length + " networks");
        MoPubManager.OnSdkInitializedEvent?.Invoke(configuration.AdUnitId);
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }

    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        Debug.Log($"MoPub banner requested at {position}");
        MoPubManager.OnAdLoadedEvent?.Invoke(adUnitId, 50f);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow) => Debug.Log("MoPub banner shown: " + shouldShow);

    public static void RequestInterstitialAd(string adUnitId) =>
        Request(adUnitId, MoPubManager.OnInterstitialLoadedEvent, MoPubManager.OnInterstitialFailedEvent);

    public static void RequestRewardedVideo(string adUnitId) =>
        Request(adUnitId, MoPubManager.OnRewardedVideoLoadedEvent, MoPubManager.OnRewardedVideoFailedEvent);

    static void Request(string adUnitId, Action<string> loaded, Action<string, string> failed)
    {
        Debug.Log("MoPub request " + adUnitId);
        if (NoFill)
            failed?.Invoke(adUnitId, "No fill");
        else if (Loaded.Add(adUnitId))
            loaded?.Invoke(adUnitId);
    }

    public static bool HasRewardedVideo(string adUnitId) => Loaded.Contains(adUnitId);

    public static void ShowInterstitialAd(string adUnitId)
    {
        if (!Loaded.Remove(adUnitId))
            return;
        MoPubManager.OnInterstitialShownEvent?.Invoke(adUnitId);
        if (Environment.GetEnvironmentVariable("MOPUB_CLICK") == "1")
            MoPubManager.OnInterstitialClickedEvent?.Invoke(adUnitId);
        MoPubManager.OnInterstitialDismissedEvent?.Invoke(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!Loaded.Remove(adUnitId))
            return;
        MoPubManager.OnRewardedVideoShownEvent?.Invoke(adUnitId);
        MoPubManager.OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "", 1f);
        MoPubManager.OnRewardedVideoClosedEvent?.Invoke(adUnitId);
    }
}
