// Stand-in for the AppsFlyer analytics service: each call is kept in AppsFlyer.events and logged.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public sealed class Event
    {
        public Event(string name, Dictionary<string, string> values)
        {
            this.name = name;
            this.values = values;
        }

        public string name { get; }
        public Dictionary<string, string> values { get; }
    }

    public static readonly List<Event> events = new List<Event>();

    static AppsFlyer()
    {
        Engine.resetters.Add(() => events.Clear());
    }

    public static void setAdditionalData(Dictionary<string, string> customData)
    {
        // Unlike the SDK, which attaches this data to the reports it sends, the stub records it as
        // an event named additionalData.
        Record("additionalData", customData);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Record(eventName, eventValues);
    }

    private static void Record(string name, Dictionary<string, string> values)
    {
        Dictionary<string, string> copy = values == null
            ? new Dictionary<string, string>()
            : new Dictionary<string, string>(values);
        events.Add(new Event(name, copy));
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in copy)
            pairs.Add(pair.Key + "=" + pair.Value);
        Debug.Log("AppsFlyer: " + name + " {" + string.Join(", ", pairs) + "}");
    }
}
