using UnityEngine;

/// <summary>
/// Marks a track as a street that vehicles may be spawned on; GetDistance is the length of road it offers.
/// </summary>
public class TrafficStreet : MonoBehaviour
{
	public float GetDistance()
	{
		Track track = GetComponent<Track>();
		return (track) ? track.length : 0f;
	}
}
