using UnityEngine;

/// <summary>
/// Vector and angle helpers. AngleDirection and RandomDirection are Lorrorio.Core.Math's.
/// </summary>
public static class MathUtil
{
	/// <summary>Heading of a direction on the ground plane, in degrees from +z, clockwise, 0 to 360.</summary>
	public static float Angle360(Vector3 direction)
	{
		float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
		return angle < 0 ? angle + 360f : angle;
	}

	/// <summary>Angle from a to b in degrees, positive when b turns clockwise from a about normal.</summary>
	public static float SignedAngle(Vector3 a, Vector3 b, Vector3 normal)
	{
		float angle = Vector3.Angle(a, b);
		return Vector3.Dot(normal, Vector3.Cross(a, b)) < 0 ? -angle : angle;
	}

	public static float SignedDotProduct(Vector3 a, Vector3 b, Vector3 normal)
	{
		return Vector3.Dot(Vector3.Cross(a, b), normal);
	}

	public static float AngleDirection(Vector3 forward, Vector3 target, Vector3 up)
	{
		return Lorrorio.Core.Math.AngleDirection(forward, target, up);
	}

	public static Vector3 RandomDirection()
	{
		return Lorrorio.Core.Math.RandomDirection();
	}

	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
			angle += 360f;
		if (angle > 360f)
			angle -= 360f;
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>The point of the ray at the given height (the ray's origin when the ray is level).</summary>
	public static Vector3 PointOnRayAtHeight(Ray ray, float height)
	{
		if (Mathf.Abs(ray.direction.y) < 1e-6f)
			return new Vector3(ray.origin.x, height, ray.origin.z);
		float distance = (height - ray.origin.y) / ray.direction.y;
		return ray.origin + ray.direction * distance;
	}

	public static bool IsInViewport(Vector3 position)
	{
		Camera camera = Camera.main;
		if (camera == null)
			return false;
		Vector3 p = camera.WorldToViewportPoint(position);
		return p.z > 0 && p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1;
	}

	/// <summary>The closest points of two lines; false when they are parallel.</summary>
	public static bool ClosestPointsOnTwoLines(out Vector3 closestPoint1, out Vector3 closestPoint2, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
	{
		closestPoint1 = Vector3.zero;
		closestPoint2 = Vector3.zero;

		float a = Vector3.Dot(lineVec1, lineVec1);
		float b = Vector3.Dot(lineVec1, lineVec2);
		float e = Vector3.Dot(lineVec2, lineVec2);
		float d = a * e - b * b;
		if (Mathf.Abs(d) < 1e-6f)
			return false;

		Vector3 r = linePoint1 - linePoint2;
		float c = Vector3.Dot(lineVec1, r);
		float f = Vector3.Dot(lineVec2, r);
		float s = (b * f - c * e) / d;
		float t = (a * f - c * b) / d;

		closestPoint1 = linePoint1 + lineVec1 * s;
		closestPoint2 = linePoint2 + lineVec2 * t;
		return true;
	}
}
