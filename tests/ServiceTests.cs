// Remote config, ads and analytics, with the stand-ins' files and settings.
using System;
using System.Linq;
using Facebook.Unity;
using Firebase.RemoteConfig;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    const string DefaultOrder = "1|2,3|4,5|6,7|8,9|10,11|12,13|14,15|16,17|18,19|20,21|22,23|24,25|26,27|28,29|30,31|32,33|34,35|36,37|38,39|40";

    [Fact]
    public void DefaultsStandWithoutAFetchAndReachTheGame()
    {
        Start();
        Assert.Equal(LastFetchStatus.Failure, FirebaseRemoteConfig.Info.LastFetchStatus);
        Assert.Equal(DefaultOrder, PlayerPrefsManager.GetLevelOrder());
        Assert.Equal((30f, 0f, 60f, true), (AdManager.interstitialCooldown, AdManager.adIntervalChange, AdManager.maxCooldown, AdManager.resetCooldown));
        Assert.False(AdminMenu.Admin);
    }

    [Fact]
    public void FetchedValuesReachTheGameWhenTheFetchEndsAndItsLevelsFromTheNextScene()
    {
        UseCommaDecimals(); // remote values write 2.5 on any device
        WriteRemoteConfig("{\"interstitial_cooldown\": \"45\", \"ad_interval_change\": \"2.5\", \"max_interstitial_cooldown\": \"50\","
            + " \"reset_interstitial_cooldown_at_max\": \"off\", \"level_order\": \"1|6,7,8\", \"admins\": \"standin-device-0001\"}");
        Start();
        Assert.Equal(LastFetchStatus.Success, FirebaseRemoteConfig.Info.LastFetchStatus);
        Assert.Equal((45f, 2.5f, 50f, false), (AdManager.interstitialCooldown, AdManager.adIntervalChange, AdManager.maxCooldown, AdManager.resetCooldown));
        Assert.True(AdminMenu.Admin);
        Assert.Equal("1|6,7,8", PlayerPrefsManager.GetLevelOrder());
        Assert.Equal(2, GameController.instance.levels.Length);

        Host.LoadScene("Game");
        Play("run 3");
        Assert.Equal(3, GameController.instance.levels.Length);
    }

    [Fact]
    public void LevelOrderIsSavedOnlyWhenTheVersionsAllow()
    {
        Start("{\"app_version\": \"2.0.0\", \"modify_version\": \"1.0.3\", \"level_order\": \"1|6,7,8\"}");
        Assert.Equal(DefaultOrder, PlayerPrefsManager.GetLevelOrder());

        Start("{\"app_version\": \"2.0.0\", \"modify_version\": \"1.0.2\", \"level_order\": \"1|6,7,8\"}");
        Assert.Equal("1|6,7,8", PlayerPrefsManager.GetLevelOrder());

        Start("{\"app_version\": \"1.0.2\", \"modify_version\": \"1.1.0\", \"level_order\": \"1|9\"}");
        Assert.Equal("1|9", PlayerPrefsManager.GetLevelOrder());
    }

    [Fact]
    public void SdksStartAndAskForEveryAd()
    {
        Start();
        foreach (var text in new[] { "MoPub SDK started", "MoPub request YOUR_REWARDED_VIDEO_AD_UNIT_ID",
            "MoPub request YOUR_INTERSTITIAL_AD_UNIT_ID", "MoPub banner requested at BottomCenter" })
            Assert.True(Logged(text), text);
        Assert.True(MoPubAndroid.CanCollectPersonalInfo);
        Assert.Equal(MoPubBase.Consent.Status.Consented, MoPubAndroid.CurrentConsentStatus);
        Assert.True(AdManager.instance.isRewardedReady());
        Assert.True(FB.IsInitialized && FB.AppActivated && FB.Mobile.AutoLogAppEvents);

        // A reload keeps the first AdManager; the scene's new one goes without starting the SDK again.
        Host.LoadScene("Game");
        Play("run 3");
        Assert.Single(Host.Log, l => l.StartsWith("MoPub SDK started"));
    }

    [Fact]
    public void WhereGdprAppliesConsentIsNotGrantedForThePlayer()
    {
        Environment.SetEnvironmentVariable("MOPUB_GDPR", "1");
        Start();
        Assert.Equal(MoPubBase.Consent.Status.Unknown, MoPubAndroid.CurrentConsentStatus);
        Assert.False(MoPubAndroid.CanCollectPersonalInfo);
        Assert.True(AdManager.instance.isRewardedReady());
    }

    static int Shown => Host.Log.Count(l => l.Contains("INTERSTITIAL SUCCESS"));

    [Fact]
    public void SceneStartInterstitialSkipsTheFirstTimeRateUsAndTheCoolDown()
    {
        Environment.SetEnvironmentVariable("MOPUB_CLICK", "1");
        Start();
        Assert.Equal(0, Shown);
        Play("call ClickListener onRestartClicked", "run 2");
        Assert.Equal(1, Shown);
        Assert.True(Logged("Adjust event YOUR_ADJUST_EVENT_TOKEN"));
        Play("call ClickListener onRestartClicked", "run 2");
        Assert.Equal(1, Shown);
        Run(31);
        PlayerPrefs.SetInt("level", 2);
        Play("call ClickListener onRestartClicked", "run 2");
        Assert.True(RateUs.ShowRateUs);
        Assert.Equal(1, Shown);
        Play("call ClickListener onRestartClicked", "run 2");
        Assert.Equal(2, Shown);
    }

    [Fact]
    public void TestInterstitialGrowsTheCoolDownUpToItsMaximum()
    {
        Start("{\"ad_interval_change\": \"20\"}");
        AdManager.instance.ShowTestInterstitial();
        Assert.Equal(50, AdManager.interstitialCooldown);
        AdManager.instance.ShowTestInterstitial();
        Assert.Equal(30, AdManager.interstitialCooldown);
        AdManager.resetCooldown = false;
        AdManager.instance.ShowTestInterstitial();
        AdManager.instance.ShowTestInterstitial();
        Assert.Equal(60, AdManager.interstitialCooldown);
    }

    [Fact]
    public void FailedLoadsAskAgainAfterTheirWait()
    {
        Environment.SetEnvironmentVariable("MOPUB_NO_FILL", "1");
        Start();
        int Requests() => Host.Log.Count(l => l.StartsWith("MoPub request"));
        int before = Requests();
        Assert.False(AdManager.instance.isRewardedReady());
        Run(4.5f);
        Assert.Equal(before, Requests());
        Run(1);
        Assert.Equal(before + 2, Requests());
    }
}
