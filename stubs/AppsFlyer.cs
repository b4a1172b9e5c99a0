// Stand-in for the AppsFlyer attribution SDK: records in Sent and logs what it is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static readonly List<string> Sent = new List<string>();

    public static void setAppsFlyerKey(string key) { Record("setAppsFlyerKey " + key); }
    public static void setAppID(string appID) { Record("setAppID " + appID); }
    public static void init(string devKey, string callbackObject) { Record("init " + devKey); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Record("trackRichEvent " + eventName + " " + string.Join(",", eventValues.Select(p => p.Key + "=" + p.Value)));
    }

    /// <summary>
    /// Only records and logs the call, unlike the real SDK, which reports it to AppsFlyer's
    /// servers.
    /// </summary>
    static void Record(string call)
    {
        Sent.Add(call);
        Debug.Log("AppsFlyer " + call);
    }
}
