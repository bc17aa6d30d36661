// Stand-in for the Firebase Unity SDK (Remote Config and Analytics), with no network. The "server" is the JSON
// object of string values in the file that REMOTE_CONFIG_FILE names: a fetch reads it when it finishes, at the end
// of the frame it was started in, and fails when there is none, so the defaults stand. ContinueWithOnMainThread's
// continuation runs then, on the main thread; activated values are read at once. Analytics events are printed.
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

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static void ContinueWithOnMainThread(this Firebase.RemoteConfig.FetchTask task, Action<Firebase.RemoteConfig.FetchTask> continuation) =>
            task.continuation = continuation;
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

    /// <summary>What FetchAsync hands back: a fetch that finishes at the end of the frame.</summary>
    public sealed class FetchTask
    {
        internal Action<FetchTask> continuation;
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> _defaults = new Dictionary<string, string>();
        static Dictionary<string, string> _fetched, _active = new Dictionary<string, string>();
        static readonly List<FetchTask> Fetching = new List<FetchTask>();

        public static ConfigInfo Info { get; private set; } = new ConfigInfo();

        internal static void Reset()
        {
            _defaults = new Dictionary<string, string>();
            _fetched = null;
            _active = new Dictionary<string, string>();
            Fetching.Clear();
            Info = new ConfigInfo();
        }

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            foreach (var pair in defaults)
                _defaults[pair.Key] = pair.Value?.ToString();
        }

        public static FetchTask FetchAsync(TimeSpan cacheExpiration)
        {
            var task = new FetchTask();
            Fetching.Add(task);
            return task;
        }

        /// <summary>The host's frame end: the fetches started so far finish, and their continuations run.</summary>
        internal static void FinishFetches()
        {
            foreach (var task in Fetching.ToArray())
            {
                Fetching.Remove(task);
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
                task.continuation?.Invoke(task);
            }
        }

        public static bool ActivateFetched()
        {
            if (_fetched == null)
                return false;
            _active = _fetched;
            _fetched = null;
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            if (!_active.TryGetValue(key, out string value))
                _defaults.TryGetValue(key, out value);
            return new ConfigValue { StringValue = value ?? "" };
        }
    }
}
