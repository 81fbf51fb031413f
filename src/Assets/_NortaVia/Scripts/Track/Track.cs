using UnityEngine;

/// <summary>
/// A path that Runners move along, made of segments from startPoint to endPoint (ArcTrack gives the geometry).
/// The joint at its end leads on to the tracks connected there; a track whose joint leads nowhere is a dead end.
/// </summary>
public abstract class Track : MonoBehaviour
{
	public TrackJoint joint;

	protected float m_length = 0;

	public float length
	{
		get { return m_length; }
	}

	public bool deadEnd
	{
		get { return (null == joint || joint.GetConnections().Length == 0); }
	}

	public abstract Vector3 startPoint { get; }
	public abstract Vector3 startDirection { get; }
	public abstract Vector3 endPoint { get; }
	public abstract Vector3 endDirection { get; }

	public abstract int segments { get; }

	// extent of a segment: its length when straight, its angle when curved
	public abstract float GetMax(int index);
	public abstract Vector3 GetPoint(int index, float current, float offset = 0);
	public abstract Vector3 GetDirection(int index, float current, float offset = 0);
	public abstract float GetDistance(int index, float current, float offset = 0);

	// moves and turns the runner's object along the track from (index, current); returns the distance left over
	// past the end (positive) or before the start (negative). index == int.MaxValue starts from the end.
	public abstract float MoveDistance(Runner target, float distance, ref int index, ref float current);

	protected virtual void Awake()
	{
	}
}
