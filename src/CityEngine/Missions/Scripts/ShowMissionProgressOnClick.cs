/*
 * The 3D button on a mission icon: a click opens the mission menu for its neighborhood when the
 * press was not canceled, and always logs an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowMissionProgressOnClick : UI3DButton {

    /// <summary>
    /// Holds the neighborhood id, which UIMissionController writes when it creates the icon.
    /// </summary>
    public string id;

    private void OnClick()
    {
        if (!canceled) 
        {
            Messenger<string>.Broadcast("CreateMissionMenu", id, MessengerMode.DONT_REQUIRE_LISTENER);
        }

        Dictionary<string, string> props = new Dictionary<string, string>();
        props["category"] = "Neighborhoods";
        props["action"] = "MissionClicked";
        props["label"] = id;
        SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(props);
    }
}
