// Stand-in for the Google Analytics v4 plugin: an analytics service, not rebuilt. It records each
// hit and logs one line per hit. Not the plugin's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventHitBuilder
{
    public string Category;
    public string Action;
    public readonly SortedDictionary<int, string> CustomMetrics = new SortedDictionary<int, string>();

    public EventHitBuilder SetEventCategory(string category)
    {
        Category = category;
        return this;
    }

    public EventHitBuilder SetEventAction(string action)
    {
        Action = action;
        return this;
    }

    public EventHitBuilder SetCustomMetric(int index, string value)
    {
        CustomMetrics[index] = value;
        return this;
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public readonly List<string> Hits = new List<string>();

    public void LogEvent(EventHitBuilder builder)
    {
        Record("event " + builder.Category + "/" + builder.Action +
               string.Concat(builder.CustomMetrics.Select(m => " metric" + m.Key + "=" + m.Value)));
    }

    public void LogScreen(string title)
    {
        Record("screen " + title);
    }

    public void LogException(string exceptionDescription, bool isFatal)
    {
        Record("exception " + exceptionDescription + (isFatal ? " fatal" : ""));
    }

    /// <summary>
    /// Nothing is sent anywhere; the real plugin dispatches each hit to the Google Analytics
    /// service.
    /// </summary>
    void Record(string hit)
    {
        Hits.Add(hit);
        Debug.Log("[Analytics] " + hit);
    }
}
