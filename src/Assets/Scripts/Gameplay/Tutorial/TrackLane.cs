using UnityEngine;

/// <summary>
/// Written from its caller (AirplaneTutorial): the lanes of the track that a track piece uses.
/// </summary>
public class TrackLane : MonoBehaviour
{
	[System.Flags]
	public enum Lane
	{
		Left = 1,
		Center = 2,
		Right = 4
	}

	public Lane lanes;

	public bool IsLaneSet(Lane lane)
	{
		return (lanes & lane) == lane;
	}
}
