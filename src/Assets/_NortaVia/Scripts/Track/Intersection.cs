using UnityEngine;

/// <summary>
/// A track through a crossing, with several exits: the joints by which runners leave the crossing.
/// </summary>
public class Intersection : ArcTrack
{
	public TrackJoint[] exits = new TrackJoint[0];
}
