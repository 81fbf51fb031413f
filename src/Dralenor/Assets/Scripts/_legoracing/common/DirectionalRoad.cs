/*
 * Describes a road segment by its forward axis and a turn direction, and uses them for respawn
 * placement and steering angles. The reset heading is turned 45 degrees toward the turn.
 * GetAngleFromLeft and GetAngleFromRight give the signed angle from a transform's forward to the
 * road's heading, moved by half the allowed range, which is doubled on turns. Within 8 units of
 * the turn's side point they instead aim at that point.
 */
using UnityEngine;

public class DirectionalRoad : MonoBehaviour {

	public Direction direction;

	public Vector3 GetDirection()
	{
		return transform.forward;
	}

	public virtual Vector3 GetPosition()
	{
		return transform.position;
	}

	public virtual Vector3 GetResetDirection()
	{
		if (direction == Direction.RIGHT) {
			return Quaternion.AngleAxis (45, Vector3.up) * transform.forward;
		}
		if (direction == Direction.LEFT) {
			return Quaternion.AngleAxis (-45, Vector3.up) * transform.forward;
		}
		return transform.forward;
	}

	private Vector3 GetLeftPoint() {
		// A fixed local point 20.5 units to the side and 2.2 units forward, taken through the
		// transform, so it moves with the road's position, rotation and scale.
		return transform.TransformPoint (new Vector3 (-20.5f, 0.0f, 2.2f));
	}

	private Vector3 GetRightPoint() {
		return transform.TransformPoint (new Vector3 (20.5f, 0.0f, 2.2f));
	}

	public float GetAngleFromLeft(Transform t, float range)
	{
		if (direction == Direction.LEFT && Vector3.Distance (GetLeftPoint (), t.position) < 8) {
			return MathUtil.SignedAngle(t.forward, GetLeftPoint() - t.position, Vector3.up);
		}
		// On a turn the range doubles, so a range of 30 turns into an offset of 30 rather than 15,
		// subtracted here and added in GetAngleFromRight.
		if (direction != Direction.STRAIGHT) {
			range *= 2.0f;
		}
		return MathUtil.SignedAngle (t.forward, GetDirection (), Vector3.up) - range * 0.5f;
	}

	public float GetAngleFromRight(Transform t, float range)
	{
		if (direction == Direction.RIGHT && Vector3.Distance (GetRightPoint (), t.position) < 8) {
			return MathUtil.SignedAngle(t.forward, GetRightPoint() - t.position, Vector3.up);
		}
		if (direction != Direction.STRAIGHT) {
			range *= 2.0f;
		}
		return MathUtil.SignedAngle (t.forward, GetDirection (), Vector3.up) + range * 0.5f;
	}

	private void OnDrawGizmos()
	{
	}

	public enum Direction
	{
		STRAIGHT, LEFT, RIGHT
	}

}
