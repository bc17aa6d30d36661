// Stand-in for the Facebook Unity SDK (Facebook.Unity.FB): no network; Init marks the SDK initialised and calls
// back, and what the game asks of it is recorded and printed.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool AppActivated { get; private set; }

        internal static void Reset() => IsInitialized = AppActivated = Mobile.AutoLogAppEvents = false;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("Facebook initialised");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            AppActivated = true;
            Debug.Log("Facebook app activated");
        }

        public static class Mobile
        {
            public static bool AutoLogAppEvents { get; internal set; }
            public static void SetAutoLogAppEventsEnabled(bool enabled) => AutoLogAppEvents = enabled;
        }
    }
}
