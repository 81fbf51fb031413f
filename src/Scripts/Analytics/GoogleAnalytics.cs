/*
 * Sends an event to the hosting web page's JavaScript _gaq.push as one array of "_trackEvent",
 * category, action, label and value, and logs the call.
 */
using Lorrorio.Core;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.BuildTools;

public class GoogleAnalytics : IndestructibleSingletonBehaviour<GoogleAnalytics>
{
    public void TrackEvent(string category, string action, string label, int val)
    {
        List<string> arguments = new List<string>(new string[] { action, label });
        SendToGoogleAnalytics(category, arguments, val);
    }

    void SendToGoogleAnalytics(string category, List<string> args, int val)
    {
        ArrayList list = new ArrayList(new string[] { "_trackEvent", category });
        foreach (string item in args)
        {
            list.Add(item);
        }

        list.Add(val);

        // The array is wrapped in an object array, so _gaq.push receives it as a single argument.
        UnityEngine.Application.ExternalCall("_gaq.push", new object[] { list.ToArray() });
        BuildInfo.LogDebug("_gaq.push " + list);
    }
}
