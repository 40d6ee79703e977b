// Stands in for the GameAnalytics SDK (GameAnalyticsSDK): each event is logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Complete }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score)
        {
            // Only logged; the SDK sends the event to GameAnalytics.
            Debug.Log("GameAnalytics: progression " + status + " " + progression01 + " " + progression02 + " " + score);
        }

        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics: design event " + eventName);
        }
    }
}
