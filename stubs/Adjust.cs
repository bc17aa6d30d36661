// Stand-ins for the Adjust SDK (com.adjust.sdk) and for the iOS review plug-in (NativeReviewRequest):
// no network and no store; what the game sends is printed.
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public readonly string eventToken;
        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
    }

    public static class Adjust
    {
        public static void trackEvent(AdjustEvent adjustEvent) => Debug.Log("Adjust event " + adjustEvent.eventToken);
    }
}

public static class NativeReviewRequest
{
    public static void requestReview() => Debug.Log("iOS review requested");
}
