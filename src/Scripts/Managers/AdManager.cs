/*
 * Wraps the MoPub Android SDK as a single persistent object that loads and shows banner,
 * interstitial and rewarded video ads, one ad unit of each. Awake keeps the first instance across
 * scenes and subscribes it to the SDK's events; Start initializes the SDK, and only the
 * initialized event triggers the first banner, interstitial and rewarded requests. The event
 * handlers keep the static availability flag and last-ad time current and request new ads after
 * ads close, expire or fail. Static cooldown fields, filled from remote config by FirebaseManager,
 * limit how often showInterstitial may display an ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so callers reach the live object
    /// through this field.
    /// </summary>
    public static AdManager instance;

    readonly string[] _bannerAdUnits = { "YOUR_BANNER_AD_UNIT_ID" };
    readonly string[] _interstitialAdUnits = { "YOUR_INTERSTITIAL_AD_UNIT_ID" };
    readonly string[] _rewardedVideoAdUnits = { "YOUR_REWARDED_VIDEO_AD_UNIT_ID" };

    #region Variables

    /// <summary>
    /// Seconds added to interstitialCooldown each time an interstitial is shown; zero keeps the
    /// interval fixed.
    /// </summary>
    public static float adIntervalChange = 0f;

    public static float interstitialCooldown = 30f; // in seconds
    public static float defaultAdInterval = 30f; // in seconds

    public static bool rewardedCompleted = false;
    public static bool rewardedOpened = false;


    /// <summary>
    /// Upper bound checked only in ShowTestInterstitial; once the grown cooldown passes it,
    /// resetCooldown decides between falling back to defaultAdInterval and clamping to this value.
    /// </summary>
    public static float maxCooldown;
    public static bool resetCooldown = false;
    public static int remoteInitialNoAd = 1;



    private bool? _isGdprApplicable = false;
    private static bool _interstitialAvailable = false;
    /// <summary>
    /// Starts far in the past so the first cooldown check passes; it is set to realtimeSinceStartup
    /// when an interstitial is dismissed or a reward is granted, so both start a new cooldown.
    /// </summary>
    private static float _lastInterstitialTime = -99999;

    private MoPubBase.Consent.Status _currentConsentStatus;
    private bool _canCollectPersonalInfo;
    private bool _shouldShowConsentDialog;
    #endregion

    /// <summary>
    /// Static, so only the first showInterstitial call of the whole app session is skipped, even
    /// across scene loads.
    /// </summary>
    static bool FirstTime = true;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            // Only the surviving instance subscribes, so each SDK event is handled once.
            Init();
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    void Init()
    {
        #region [SETEVENT HANDLE]
        MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;

        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;

        // Ads
        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;

        // Interstitials
        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;

        // Rewarded Videos
        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
        #endregion
    }

    void Start()
    {

        // The interstitial unit id is passed for initialization; no ads are requested until
        // OnSdkInitializedEvent arrives.
        MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration
        {
            AdUnitId = _interstitialAdUnits[0],
            NetworksToInit = new[]
            {
                MoPubBase.RewardedNetwork.Facebook,
                MoPubBase.RewardedNetwork.AdMob,
                MoPubBase.RewardedNetwork.AppLovin,
                MoPubBase.RewardedNetwork.IronSource,
                MoPubBase.RewardedNetwork.Vungle
            },
            AdvancedBidders = new[]{ MoPubBase.AdvancedBidder.Facebook }
        });

        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
    }

    private void SdkInitialized()
    {
        // Consent is granted on the user's behalf only when the SDK reports that GDPR does not
        // apply, and the consent values are read into fields afterwards.
        if (MoPubAndroid.IsGdprApplicable == false)
            MoPubAndroid.PartnerApi.GrantConsent();

        UpdateConsentValues();

        RequestRewarded();
        RequestInterstitial();
        RequestBanner();
    }

    #region SDK Initialized (Constructor)

    void OnSdkInitializedEvent(string adUnitId)
    {
        Debug.Log("OnSdkInitializedEvent: " + adUnitId);

        SdkInitialized();
    }


    void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        Debug.Log("OnConsetStatusChangedEvent: old=" + oldStatus + " new=" + newStatus + " personalInfoOk=" + canCollectPersonalInfo);

        ConsentStatusChanged(newStatus, canCollectPersonalInfo);
    }

    void OnConsentDialogLoadedEvent() { Debug.Log("OnConsentDialogLoadedEvent: dialog loaded"); }
    void OnConsentDialogFailedEvent(string err) { Debug.Log("OnConsentDialogFailedEvent: " + err); }
    void OnConsentDialogShownEvent() { Debug.Log("OnConsentDialogShownEvent: dialog shown"); }

    #endregion

    #region Banners

    void OnAdLoadedEvent(string adUnitId, float height)
    {
        Debug.Log("OnAdLoadedEvent: " + adUnitId + " height: " + height);
    }

    void OnAdFailedEvent(string adUnitId, string error)
    {
        Debug.Log("OnAdFailedEvent: " + adUnitId);
        // A failed banner is requested again at once, and a collapsed banner is recreated the same
        // way.
        RequestBanner();

    }

    void OnAdClickedEvent(string adUnitId)
    {
        Debug.Log("OnAdClickedEvent: " + adUnitId);

    }

    void OnAdExpandedEvent(string adUnitId)
    {
        Debug.Log("OnAdExpandedEvent: " + adUnitId);

    }

    void OnAdCollapsedEvent(string adUnitId)
    {
        Debug.Log("OnAdCollapsedEvent: " + adUnitId);
        RequestBanner();

    }

    #endregion

    #region Interstitials

    void OnInterstitialLoadedEvent(string adUnitId)
    {
        // _interstitialAvailable is static and tells showInterstitial whether a loaded
        // interstitial is waiting.
        _interstitialAvailable = true;
        Debug.Log("OnInterstitialLoadedEvent: " + adUnitId);
    }

    void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        _interstitialAvailable = false;
        // Retries after five seconds through waitRequestInterstitial, whose name this string must
        // match.
        StartCoroutine("waitRequestInterstitial");

    }

    void OnInterstitialShownEvent(string adUnitId)
    {
        Debug.Log("************INTERSTITIAL SUCCESS************");
    }

    void OnInterstitialClickedEvent(string adUnitId)
    {
        Debug.Log("************ INTERSTITIAL CLICKED**********");

        AdjustManager.LogEvent("interstitial-click");
    }

    void OnInterstitialDismissedEvent(string adUnitId)
    {
        Debug.Log("************INTERSTITIAL CLOSED************");
        // The cooldown is measured from when the ad is closed, not from when it was shown.
        _lastInterstitialTime = Time.realtimeSinceStartup;
        _interstitialAvailable = false;
        RequestInterstitial();
    }

    void OnInterstitialExpiredEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialExpiredEvent: " + adUnitId);
        _interstitialAvailable = false;
        RequestInterstitial();
    }

    #endregion

    #region Rewarded Videos

    void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        Debug.Log("*************REWARDED VIDEO READY********** :");

    }

    void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        StartCoroutine("waitRequestRewarded");
    }

    void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        RequestRewarded();
        Debug.Log("OnRewardedVideoExpiredEvent: " + adUnitId);
    }

    void OnRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("*************REWARDED VIDEO SHOWN**********");

    }

    void OnRewardedVideoClickedEvent(string adUnitId)
    {

        Debug.Log("*************REWARDED VIDEO CLICKED**********");

    }

    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {

        // A failed play immediately calls showRewarded again with the same callback; if nothing is
        // loaded, that call only requests a new video.
        showRewarded(onRewardedCompleted);
        rewardedOpened = false;
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        // A granted reward restarts the interstitial cooldown, so no interstitial shows within
        // interstitialCooldown seconds after a rewarded video.
        _lastInterstitialTime = Time.realtimeSinceStartup;
        RequestRewarded();
        Debug.Log("*************REWARDED VIDEO REWARDED**********");
        // The callback stored by showRewarded runs only here, when the reward is granted; the
        // closed event does not run it.
        if (onRewardedCompleted != null) onRewardedCompleted();
    }

    void OnRewardedVideoClosedEvent(string adUnitId)
    {
        rewardedOpened = false;
        RequestRewarded();
        Debug.Log("*************REWARDED VIDEO CLOSED**********");
    }

    void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }



    public bool isRewardedReady()
    {
        Debug.Log("*******REWARDED READY: " + MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]));
        return MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    System.Action onRewardedCompleted;

    public void showRewarded(System.Action onComplete)
    {
        // The new callback replaces any earlier one before availability is checked.
        onRewardedCompleted = onComplete;
        if (MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]))
        {
            Debug.Log("************ SHOWING REWARDED*************");

            rewardedOpened = true;
            MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0]);
        }

        else
        {
            RequestRewarded();
            rewardedOpened = false;
            Debug.Log("************ REWARDED NOT LOADED*************");
        }
    }

    #endregion Rewarded Videos

    public void showInterstitial()
    {
        // Checks run in order: first call of the session, rate-us prompt, admin device, cooldown;
        // each returns without an ad, and only then is availability checked.
        if (FirstTime)
        {
            FirstTime = false;
            return;
        }

        if (RateUs.ShowRateUs)
            return;

        Debug.Log("SHOW ADS");
        if (AdminMenu.Admin)
            return;

        // Example: with a 30 second cooldown and the last interstitial closed at 100 s, calls
        // before 130 s return here.
        if (Time.realtimeSinceStartup - _lastInterstitialTime < interstitialCooldown)
        {
            return;
        }

        if (_interstitialAvailable)
        {
            // Each shown interstitial lengthens the next cooldown by adIntervalChange.
            interstitialCooldown += adIntervalChange;


            MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[0]);
        }
        else
        {

            Debug.Log("*******************INTERSTITIAL NOT READY*******************");
            MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0]);

        }
    }

    public void ShowTestInterstitial()
    {
        if (_interstitialAvailable)
        {
            interstitialCooldown += adIntervalChange;

            // Example with default 30, change 10 and max 60: cooldowns go 40, 50, 60, then 70
            // exceeds 60 and drops back to 30 with reset on, or stays at 60 with reset off.
            if (interstitialCooldown > maxCooldown)
                interstitialCooldown = (resetCooldown) ? defaultAdInterval : maxCooldown;

            MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[0]);
        }
        else
        {
            Debug.Log("*******************INTERSTITIAL NOT READY*******************");
            MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0]);

        }
    }

    public void RequestInterstitial()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // While offline the request is rescheduled every second until the network is
            // reachable.
            Invoke("RequestInterstitial", 1f);
            return;
        }

        // Skips the request while an interstitial is already loaded, so repeated calls do not load
        // a second one.
        if (!_interstitialAvailable)
            MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0]);
    }

    IEnumerator waitRequestInterstitial()
    {
        yield return new WaitForSeconds(5);
        RequestInterstitial();
    }
    IEnumerator waitRequestRewarded()
    {
        yield return new WaitForSeconds(5);
        RequestRewarded();
    }

    public void RequestRewarded()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Invoke("RequestRewarded", 1f);
            return;
        }

        // As with interstitials, a new video is requested only when none is loaded.
        if (!(MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0])))
            MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    private void RequestBanner()
    {
        MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.BottomCenter);
    }

    public void HideBanner()
    {
        MoPubAndroid.ShowBanner(_bannerAdUnits[0], false);
    }



    #region Advanced Consent (a.k.a GDPR)

    void UpdateConsentValues()
    {
        // Reads all consent values from the SDK together; ConsentStatusChanged instead takes them
        // from the event's arguments and leaves _isGdprApplicable unchanged.
        _canCollectPersonalInfo = MoPubAndroid.CanCollectPersonalInfo;
        _currentConsentStatus = MoPubAndroid.CurrentConsentStatus;
        _shouldShowConsentDialog = MoPubAndroid.ShouldShowConsentDialog;
        _isGdprApplicable = MoPubAndroid.IsGdprApplicable;
    }

    public void ConsentStatusChanged(MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        _canCollectPersonalInfo = canCollectPersonalInfo;
        _currentConsentStatus = newStatus;
        _shouldShowConsentDialog = MoPubAndroid.ShouldShowConsentDialog;
    }

    #endregion

}
