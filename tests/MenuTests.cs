// Settings, rate us, admin and the back button, played through typed input.
using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SettingsPopInShowVersionAndDeviceOpenThePolicyAndPopOut()
    {
        Start();
        Assert.False(AdminMenu.Instance.hiddenButton.activeSelf);
        Play("call ClickListener onSettingsClicked", "run 1");
        Assert.True(Open("settingsPopup"));
        Assert.True(InterfaceController.Instance.settingsPopup.localScale.x < 1);
        Assert.Equal("V 1.0.2\nstandin-device-0001", SettingsMenu.Instance.id.text);
        Run(0.4f);
        Assert.Equal(Vector3.one, InterfaceController.Instance.settingsPopup.localScale);

        Play("call ClickListener onPrivacyPolicyClicked", "call ClickListener onSettingsCloseClicked");
        Assert.True(Logged("OpenURL https://studio.example/policy.html"));
        Run(0.4f);
        Assert.False(Open("settingsPopup"));
    }

    static int Today => DateTime.Now.DayOfYear;

    [Fact]
    public void HighRateOpensTheStoreAndKeepsTheCoolDownForTheNextStart()
    {
        Start(level: 2);
        Assert.True(Open("rateUsPopup"));
        Play("call StarSelector clicked 4", "call RateUs onRateClicked");
        var stars = RateUs.instance.stars;
        Assert.Equal(new[] { "full", "full", "full", "full", "empty" }, Array.ConvertAll(stars.stars, s => s.sprite.name));
        Assert.True(Logged("OpenURL market://details?id=com.colorhole.game"));
        Assert.Equal("1.0.2", PlayerPrefs.GetString("version", ""));
        Assert.Equal(Today + 7, PlayerPrefs.GetInt("rate_day", 0));
        Run(0.4f);
        Assert.False(Open("rateUsPopup"));

        Start(level: 2);
        Assert.False(Open("rateUsPopup"));
    }

    [Fact]
    public void LowRateOpensTellUsWhoseSendMailsTheMessageAndDevice()
    {
        Start(level: 9);
        Play("call StarSelector clicked 2", "call RateUs onRateClicked");
        Assert.Equal(Today + 9999, PlayerPrefs.GetInt("rate_day", 0));
        Run(0.5f);
        Assert.False(Open("rateUsPopup"));
        Assert.True(Open("tellUsPopup"));

        Play("type message Hi, 100% fun+", "call RateUs sendMail");
        Run(0.4f);
        Assert.True(Logged("OpenURL mailto:support@studio.example?subject=Color%20Hole%203D%20Support%20Mail"
            + "&body=Hi%2C%20100%25%20fun%2B%0A%0A%0AStand-in%20Phone%0AAndroid%20OS%2010%20(stand-in)%0AEnglish%0Av1.0.2%0A"));
        Assert.False(Open("tellUsPopup"));
    }

    [Fact]
    public void RateUsShowsAtLevelsTwoAndNineOfFiftyWhenCooledDownAndNotRated()
    {
        Start();
        Assert.False(RateUs.instance.checkRateUs());
        PlayerPrefs.SetInt("level", 52);
        Assert.True(RateUs.instance.checkRateUs());
        PlayerPrefs.SetInt("level", 59);
        Assert.True(RateUs.instance.checkRateUs());
        PlayerPrefs.SetInt("rate_day", Today + 1);
        Assert.False(RateUs.instance.checkRateUs());
        PlayerPrefs.SetInt("rate_day", Today);
        PlayerPrefs.SetString("version", "1.0.2");
        Assert.False(RateUs.instance.checkRateUs());
    }

    [Fact]
    public void OnIosTheReviewPlugInIsAskedInstead()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
        Start(level: 2);
        Assert.True(Logged("iOS review requested"));
        Assert.False(Open("rateUsPopup"));
    }

    [Fact]
    public void AdminSeesTheMenuAndMovesTheCameraAndJumpsToALevel()
    {
        Start("{\"admins\": \"someone,standin-device-0001\"}");
        Assert.True(AdminMenu.Instance.hiddenButton.activeSelf);
        Assert.Equal("60", AdminMenu.Instance.fps.text);
        Play("call AdminMenu toggleAdminPopup", "type fow 50", "call fow onUpdate");
        Assert.Equal(50, Camera.main.fieldOfView);
        Play("type fow fifty", "call fow onUpdate");
        Assert.Equal(50, Camera.main.fieldOfView);

        var child = Camera.main.transform.GetChild(0);
        var childPosition = child.position;
        Play("type height 3.5", "call height onUpdate", "type distance -3", "call distance onUpdate");
        Near(new Vector3(0, 3.5f, -3), Camera.main.transform.localPosition);
        Near(childPosition, child.position);

        Play("key T", "run 1");
        Assert.Equal(40.5f, Camera.main.fieldOfView);
        Near(new Vector3(0, 2.8f, -2.3f), Camera.main.transform.localPosition);

        Play("call AdminMenu testInterstitial", "call AdminMenu testRewarded");
        Assert.True(Logged("INTERSTITIAL SUCCESS"));
        Assert.True(Logged("REWARDED VIDEO SHOWN"));

        // The interstitial at scene start skips admins.
        Host.Log.Clear();
        Play("type levelField 5", "call AdminMenu onLevelClicked", "run 3");
        Assert.Equal(4, PlayerPrefsManager.GetLevel());
        Assert.Equal("5", ProgressBar.Instance.currentLevel.text);
        Assert.True(Logged("SHOW ADS"));
        Assert.False(Logged("INTERSTITIAL SUCCESS"));
    }

    [Fact]
    public void EscapeCallsTheBackAction()
    {
        Start();
        int calls = 0;
        Play("key Escape", "run 2");
        BackButtonController.instance.onBackClicked = () => calls++;
        Play("key Escape", "run 1");
        Assert.Equal(0, calls);
        Play("run 1");
        Assert.Equal(1, calls);
    }
}
