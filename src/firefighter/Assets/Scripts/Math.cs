using UnityEngine;

namespace Lorrorio.Core
{
	/// <summary>
	/// Constants and direction helpers.
	/// </summary>
	public static class Math
	{
		public const float TWO_PI = Mathf.PI * 2f;

		/// <summary>A random unit vector.</summary>
		public static Vector3 RandomDirection()
		{
			return Random.onUnitSphere;
		}

		/// <summary>1 when target lies to the right of forward about up, -1 to the left, 0 straight ahead or behind.</summary>
		public static float AngleDirection(Vector3 forward, Vector3 target, Vector3 up)
		{
			float direction = Vector3.Dot(Vector3.Cross(forward, target), up);
			if (direction > 0f)
				return 1f;
			if (direction < 0f)
				return -1f;
			return 0f;
		}
	}
}
