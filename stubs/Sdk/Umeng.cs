// Stand-in for the Umeng (友盟) analytics SDK, as called by src/StatisticalEvents.cs: Analytics
// (start, log switch, custom events) and GA (player level and level start/finish/fail). Nothing is
// sent anywhere; each call is logged with Debug.Log.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("[Umeng] Analytics.StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        }

        public static void SetLogEnabled(bool value)
        {
            Debug.Log("[Umeng] Analytics.SetLogEnabled(" + value + ")");
        }

        public static void Event(string eventId)
        {
            Debug.Log("[Umeng] Analytics.Event(" + eventId + ")");
        }
    }

    public static class GA
    {
        public static void SetUserLevel(int level)
        {
            Debug.Log("[Umeng] GA.SetUserLevel(" + level + ")");
        }

        public static void StartLevel(string level)
        {
            Debug.Log("[Umeng] GA.StartLevel(" + level + ")");
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("[Umeng] GA.FinishLevel(" + level + ")");
        }

        public static void FailLevel(string level)
        {
            Debug.Log("[Umeng] GA.FailLevel(" + level + ")");
        }
    }
}
