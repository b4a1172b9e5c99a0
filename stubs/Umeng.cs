// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): records in Analytics.Sent and logs
// what it is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> Sent = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Record("Start " + appKey + " " + channelId); }
        public static void onPause() { Record("onPause"); }
        public static void onResume() { Record("onResume"); }
        public static void onKillProcess() { Record("onKillProcess"); }

        /// <summary>
        /// Only records and logs the call, unlike the real SDK, which reports it to Umeng's
        /// servers.
        /// </summary>
        internal static void Record(string call)
        {
            Sent.Add(call);
            Debug.Log("Umeng " + call);
        }
    }

    public static class GA
    {
        public static void StartLevel(string level) { Analytics.Record("StartLevel " + level); }
        public static void FinishLevel(string level) { Analytics.Record("FinishLevel " + level); }
    }
}
