/*
 * Turns a string dictionary into a single analytics event sent through GoogleAnalytics.
 */
using Lorrorio.Core;
using System.Collections.Generic;

public class AnalyticsManager : IndestructibleSingletonBehaviour<AnalyticsManager>
{
    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();
    }

    public void LogEvent(Dictionary<string, string> args)
    {
        // "category" and "action" must be present or the indexer throws; "value" must parse as an
        // int and defaults to 0, and "label" defaults to empty.
        int value = args.ContainsKey("value") ? System.Convert.ToInt32(args["value"]) : 0;
        string label = args.ContainsKey("label") ? args["label"] : string.Empty;

        GoogleAnalytics.Instance.TrackEvent(args["category"], args["action"], label, value);
    }
}
