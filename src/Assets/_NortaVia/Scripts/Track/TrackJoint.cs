using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The end of a track and the tracks that go on from it. Road switches its joints on and off by activating
/// their objects: a joint that is not active leads nowhere, and neither does a connection that is not active.
/// </summary>
public class TrackJoint : MonoBehaviour
{
	public Track[] connections = new Track[0];

	public Track[] GetConnections()
	{
		List<Track> open = new List<Track>();

		if (gameObject.activeInHierarchy && null != connections)
		{
			for (int i = 0; i < connections.Length; i++)
			{
				if (null != connections[i] && connections[i].gameObject.activeInHierarchy)
				{
					open.Add(connections[i]);
				}
			}
		}

		return open.ToArray();
	}
}
