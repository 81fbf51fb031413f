using UnityEngine;

/// <summary>
/// One way through a rail crossing: the joints that lead along it.
/// </summary>
[System.Serializable]
public class TrafficDirection
{
	public TrackJoint[] joints = new TrackJoint[0];
}
