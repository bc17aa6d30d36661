/*
 * Loads remote configuration from Firebase and copies it into static game settings: level order,
 * interstitial cooldown values and the admin flag. Awake installs in-app defaults, starts an
 * asynchronous fetch and applies values at once from defaults or earlier activated data. When the
 * fetch succeeds, its values are activated on the main thread and applied a second time; other
 * fetch outcomes leave the current values in place. GetValue and LogEvent are static entry points
 * for other scripts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Firebase;
using Firebase.Analytics;
using Firebase.Extensions;
using Firebase.RemoteConfig;
using Firebase.Unity.Editor;
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
    void Awake()
    {
        SetDefaults();
        FetchDataAsync();
        SetFirebaseValues();
    }

    static void SetDefaults()
    {
        // These are the values that are used if we haven't fetched data from the
        // server
        // yet, or if we ask for values that the server doesn't have:
        System.Collections.Generic.Dictionary<string, object> defaults =
          new System.Collections.Generic.Dictionary<string, object>();

        defaults.Add("chosen_theme_set", "01");
        defaults.Add("level_order", "1|2,3|4,5|6,7|8,9|10,11|12,13|14,15|16,17|18,19|20,21|22,23|24,25|26,27|28,29|30,31|32,33|34,35|36,37|38,39|40");
        defaults.Add("theme_00", "#ffffff,#ff1c7d,#ffc301,#fff310,#7cc8ff");
        defaults.Add("theme_01", "#ffffff,#ff1c7d,#ffc301,#fff310,#7cc8ff");
        defaults.Add("theme_set_01", "01,02");
        defaults.Add("modify_version", "1.0.2");
        defaults.Add("app_version", "1.0.2");
        defaults.Add("ad_interval_change", "0");
        defaults.Add("interstitial_cooldown", "30");
        defaults.Add("max_interstitial_cooldown", "60");
        defaults.Add("reset_interstitial_cooldown_at_max", "true");

        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    public static string GetValue(string paramName)
    {
        return FirebaseRemoteConfig.GetValue(paramName).StringValue;
    }

    public static void LogEvent(string eventName, string value0, string value1)
    {
        FirebaseAnalytics.LogEvent(eventName, value0, value1);
    }

    // Start a fetch request.
    static void FetchDataAsync()
    {
        // FetchAsync only fetches new data if the current data is older than the provided
        // timespan.  Otherwise it assumes the data is "recent enough", and does nothing.
        // The timespan is set to zero, so that changes in the console always show up immediately.
        FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWithOnMainThread(task => {


            ConfigInfo info = FirebaseRemoteConfig.Info;
            switch (info.LastFetchStatus)
            {
                // ActivateFetched must run before SetFirebaseValues, otherwise GetValue would
                // still return the previous values.
                case LastFetchStatus.Success:
                    FirebaseRemoteConfig.ActivateFetched();
                    SetFirebaseValues();
                    Debug.Log("Fetch is completed.");
                    break;
                case LastFetchStatus.Failure:
                    switch (info.LastFetchFailureReason)
                    {
                        case FetchFailureReason.Error:
                            break;
                        case FetchFailureReason.Throttled:
                            break;
                    }
                    break;
                case LastFetchStatus.Pending:
                    break;
            }
        });

    }




    public static void SetFirebaseValues()
    {
        SetLevelOrder();
        SetAdInterval();
        SetAdmin();
    }

    static void SetAdmin()
    {
        // The admin flag is set when this device's unique identifier appears anywhere in the
        // remote "admins" text, a substring match rather than a list lookup.
        string admin = GetValue("admins");
        Debug.Log(admin);
        if (admin.Contains(SystemInfo.deviceUniqueIdentifier))
        {
            AdminMenu.Admin = true;
        }
        else
        {
            AdminMenu.Admin = false;
        }
    }

    static void SetAdInterval()
    {
        float defaultAdInterval = 0;
        // Each number is parsed with the invariant culture; a value that fails to parse falls back
        // to 30, 0 and 60 respectively.
        AdManager.defaultAdInterval = (float.TryParse(GetValue("interstitial_cooldown"), NumberStyles.Float, CultureInfo.InvariantCulture, out defaultAdInterval)) ? defaultAdInterval : 30;

        float adIntervalChange = 0;
        AdManager.adIntervalChange = (float.TryParse(GetValue("ad_interval_change"), NumberStyles.Float, CultureInfo.InvariantCulture, out adIntervalChange)) ? adIntervalChange : 0;
        float maxCool = 0;
        AdManager.maxCooldown = float.TryParse(GetValue("max_interstitial_cooldown"), NumberStyles.Float, CultureInfo.InvariantCulture, out maxCool) ? maxCool : 60;

        // Accepts "true" or "on" in any letter case; any other text turns reset off.
        AdManager.resetCooldown = GetValue("reset_interstitial_cooldown_at_max").ToLower() == "true" || GetValue("reset_interstitial_cooldown_at_max").ToLower() == "on";



        // Applying config resets the current cooldown and drops any growth from interstitials
        // already shown.
        AdManager.interstitialCooldown = AdManager.defaultAdInterval;

    }

    static void SetLevelOrder()
    {
        var remoteV = GetValue("app_version").Split('.');
        var modifyV = GetValue("modify_version").Split('.');
        var actualV = Application.version.Split('.');

        int remoteVersion = 0;

        int modifyVersion = 0;

        int actualVersion = 0;

        // Each dot-separated part is converted with ToInt and multiplied by 10.ToPowerOf its
        // distance from the last part, so in "1.0.2" the parts 1, 0 and 2 get exponents 2, 1 and
        // 0.
        for (int i = remoteV.Length - 1; i >= 0; i--)
        {
            remoteVersion += remoteV[i].ToInt("last version") * (10.ToPowerOf(remoteV.Length - 1 - i));
        }

        for (int i = modifyV.Length - 1; i >= 0; i--)
        {
            modifyVersion += modifyV[i].ToInt("modify version") * (10.ToPowerOf(modifyV.Length - 1 - i));
        }

        for (int i = actualV.Length - 1; i >= 0; i--)
        {
            actualVersion += actualV[i].ToInt("actual version") * (10.ToPowerOf(modifyV.Length - 1 - i));
        }

        // The remote level order is stored when the app version equals app_version or is at least
        // modify_version.
        if (remoteVersion == actualVersion || modifyVersion <= actualVersion)
        {
            // Exceptions from PlayerPrefsManager.SetLevelOrder are swallowed.
            try
            {
                PlayerPrefsManager.SetLevelOrder(GetValue("level_order"));
            }
            catch
            {
            }
            Debug.Log("New level order is activated.");
        }
    }
}
