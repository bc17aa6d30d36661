// Stand-in for the Firebase Unity SDK (Remote Config and Analytics), with no network. The "server" is the JSON
// object of string values in the file that REMOTE_CONFIG_FILE names: a fetch reads it, and fails when there is
// none, so the defaults stand. Fetched values that are activated take effect from the next scene load on, as
// the real fetch finishes only after the scene's scripts have read their values. Analytics events are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Firebase
{
    /// <summary>Holds nothing the scripts call: the scripts import this namespace.</summary>
    internal static class FirebaseStandIn { }
}

namespace Firebase.Unity.Editor
{
    /// <summary>Holds nothing the scripts call: the scripts import this namespace.</summary>
    internal static class EditorStandIn { }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Debug.Log($"Firebase event {name} ({parameterName}: {parameterValue})");
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }
    public enum FetchFailureReason { Invalid, Throttled, Error }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason { get; internal set; } = FetchFailureReason.Invalid;
    }

    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    /// <summary>What FetchAsync hands back; ContinueWith runs once the fetch is over, which here is at once.</summary>
    public sealed class FetchTask
    {
        public void ContinueWith(Action<FetchTask> continuation) => continuation(this);
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> _defaults = new Dictionary<string, string>();
        static Dictionary<string, string> _fetched, _activating, _active = new Dictionary<string, string>();
        static int _activatedAtLoad;

        public static ConfigInfo Info { get; private set; } = new ConfigInfo();

        internal static void Reset()
        {
            _defaults = new Dictionary<string, string>();
            _fetched = _activating = null;
            _active = new Dictionary<string, string>();
            Info = new ConfigInfo();
        }

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            foreach (var pair in defaults)
                _defaults[pair.Key] = pair.Value?.ToString();
        }

        public static FetchTask FetchAsync(TimeSpan cacheExpiration)
        {
            string file = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
            if (File.Exists(file))
            {
                _fetched = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
                Info.LastFetchStatus = LastFetchStatus.Success;
            }
            else
            {
                Info.LastFetchStatus = LastFetchStatus.Failure;
                Info.LastFetchFailureReason = FetchFailureReason.Error;
            }
            return new FetchTask();
        }

        public static bool ActivateFetched()
        {
            if (_fetched == null)
                return false;
            Promote();
            _activating = _fetched;
            _activatedAtLoad = Host.Loads;
            return true;
        }

        static void Promote()
        {
            if (_activating != null && Host.Loads > _activatedAtLoad)
            {
                _active = _activating;
                _activating = null;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            Promote();
            if (!_active.TryGetValue(key, out string value))
                _defaults.TryGetValue(key, out value);
            return new ConfigValue { StringValue = value ?? "" };
        }
    }
}
