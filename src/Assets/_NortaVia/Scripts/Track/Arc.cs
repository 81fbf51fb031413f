/*
 * Models one track piece as either a straight segment or a circular arc turning about
 * transform.up. It starts at the linked transform, or its own when unlinked, and ends at a hidden
 * child transform named control. One Calculate overload takes angle and length and places control.
 * The other takes an end position and derives radius, angle and length from it. The query methods
 * convert between distance and angle and return points or tangents, optionally shifted by
 * radiusOffset, with roll splitting that shift between radius and side offset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Arc : MonoBehaviour
{
	public Transform control;

	[SerializeField]
	private Transform m_link;
	/// <summary>
	/// Setting a link snaps this piece to the link's position and facing, then rolls it about local
	/// z by roll.
	/// </summary>
	public Transform link
	{
		get { return m_link; }
		set
		{
			m_link = value;
			if (m_link)
			{
				transform.position = m_link.position;
				transform.rotation = Quaternion.LookRotation(m_link.forward);
				transform.Rotate(Vector3.forward * roll, Space.Self);
			}
		}
	}

	public float roll = 0;

	[SerializeField]
	private float m_radius = 0;
	[SerializeField]
	private float m_angle = 0;
	[SerializeField]
	private float m_length = 0;

	[SerializeField]
	private Vector3 m_center;
	[SerializeField]
	private Vector3 m_normal;

	[SerializeField]
	private bool m_straight = false;

	private Vector3 m_startDirection = Vector3.zero;
	private Vector3 m_startPoint = Vector3.zero;
	private Vector3 m_right = Vector3.zero;

	/// <summary>
	/// 1 at roll 0, falling to 0 at 90 degrees or more; roll 45 gives 0.5. Offsets shrink the
	/// radius by this share and move the rest along Cross(startDirection, m_normal).
	/// </summary>
	private float m_rollModifier = 0f;

	public Vector3 center
	{
		get { return m_center; }
	}
	public float radius
	{
		get { return m_radius; }
	}
	public float angle
	{
		get { return m_angle; }
	}
	public float length
	{
		get { return m_length; }
	}

	/// <summary>
	/// In play mode these return values cached by the last Calculate; in edit mode they read the
	/// link or transform live.
	/// </summary>
	public Vector3 startDirection
	{
		get { return (Application.isPlaying) ? m_startDirection : (m_link ? m_link.forward : transform.forward); }
	}
	public Vector3 startPoint
	{
		get { return (Application.isPlaying) ? m_startPoint : (m_link ? m_link.position : transform.position); }
	}
	public Vector3 right
	{
		get { return (Application.isPlaying) ? m_right : transform.right; }
	}
	public Vector3 endDirection
	{
		get { return control.forward; }
	}
	public Vector3 endPoint
	{
		get { return control.position; }
	}
	public bool straight
	{
		get { return m_straight; }
	}

	public void OnEnable()
	{
		// A new control is placed 10 units ahead and measured once, then rebuilt below from the
		// stored angle and length.
		if (null == control)
		{
			control = new GameObject("Control").transform;
			control.hideFlags = HideFlags.HideInHierarchy;
			control.parent = transform;

			control.position = transform.position + (transform.forward * 10);
			control.rotation = Quaternion.LookRotation(transform.forward);

			Calculate(control.position);
		}

		Calculate(m_angle, m_length);
	}

	public void Calculate(float angle, float length)
	{
		m_angle = Mathf.Clamp(angle, -360, 360);
		m_length = Mathf.Abs(length);

		m_startDirection = (m_link ? m_link.forward : transform.forward);
		m_startPoint = (m_link ? m_link.position : transform.position);
		m_right = transform.right;

		m_normal = -right;
		// Radius is arc length over angle in radians: length 10 at 90 degrees gives about 6.37. A
		// negative angle gives a negative radius, putting the center on the other side.
		m_radius = (m_angle == 0 ? 0f : m_length / (m_angle * Mathf.Deg2Rad));
		// m_normal points from the center to the start, so the center is startPoint plus right
		// times radius.
		m_center = startPoint + (-m_normal) * m_radius;

		if (m_angle == 0)
		{
			control.position = startPoint + (startDirection * m_length);
			control.rotation = Quaternion.LookRotation(startDirection);

			m_straight = true;
		}
		else
		{
			control.position = PointAtDistance(m_length);

			// The end tangent is perpendicular to the radius at the end; the zero check keeps
			// LookRotation from a zero vector.
			Vector3 mag = Vector3.Cross((m_center - control.position).normalized, transform.up) * Mathf.Sign(angle);
			if (mag != Vector3.zero)
			{
				control.rotation = Quaternion.LookRotation(mag);
			}

			m_straight = false;
		}

		m_rollModifier = Mathf.Abs(1 - Mathf.Clamp01(Mathf.Abs(roll) / 90));
	}
	public void Calculate(Vector3 position)
	{
		m_startDirection = (m_link ? m_link.forward : transform.forward);
		m_startPoint = (m_link ? m_link.position : transform.position);
		m_right = transform.right;

		control.position = position;

		// Flattening the control to local y 0 keeps the end in the arc's plane.
		position = control.localPosition;
		position.y = 0;
		control.localPosition = position;

		Vector3 middle = (control.position + startPoint) / 2f;
		Vector3 a = control.position - startPoint;

		float direction = Mathf.Sign(MathUtil.SignedDotProduct(startDirection, a, transform.up));

		Vector3 normB = Vector3.Cross(transform.up, a).normalized * direction;

		m_normal = (-right) * direction;
		m_center = Vector3.zero;

		// The center is where the line through the start perpendicular to its heading meets the
		// perpendicular bisector of the chord. Parallel lines make the piece straight.
		if (MathUtil.ClosestPointsOnTwoLines(out m_center, out m_center, startPoint, -m_normal, middle, normB))
		{
			Vector3 b = control.position - m_center;
			m_radius = Vector3.Distance(startPoint, m_center);

			// The angle between the two radii, turned into the reflex angle when the end lies
			// behind, then signed by turn direction.
			m_angle = Vector3.Angle(b, m_normal);
			if (Mathf.Sign(MathUtil.SignedDotProduct(m_normal * direction, a, transform.up)) < 0)
				m_angle = 360 - m_angle;
			m_angle *= direction;

			m_length = Mathf.Abs(m_angle * Mathf.Deg2Rad * m_radius);

			control.rotation = Quaternion.LookRotation(Vector3.Cross((m_center - control.position).normalized, transform.up) * direction);

			m_straight = false;
		}
		else
		{
			m_radius = 0;
			m_angle = 0;
			m_length = a.magnitude;

			control.rotation = Quaternion.LookRotation(startDirection);

			m_straight = true;
		}
	}

	/// <summary>
	/// For curves the radius shrinks by offset times m_rollModifier: radius 20, 90 degrees, offset
	/// 2, roll 0 gives 18·π/2 ≈ 28.3. Straight pieces ignore the offset.
	/// </summary>
	public float Length(float radiusOffset = 0)
	{
		if (m_straight)
		{
			return m_length;
		}
		else
		{
			float radiusB = m_radius - (radiusOffset * m_rollModifier);
			return Mathf.Abs(m_angle * Mathf.Deg2Rad * radiusB);
		}
	}
	public float DistanceAtAngle(float angle, float radiusOffset = 0)
	{
		float radiusB = m_radius - (radiusOffset * m_rollModifier);
		return Mathf.Abs(angle * Mathf.Deg2Rad * radiusB);
	}
	/// <summary>
	/// Distances past the end clamp to the full angle; negative distances clamp to 0.
	/// </summary>
	public float AngleAtDistance(float distance, float radiusOffset = 0)
	{
		float radiusB = m_radius - (radiusOffset * m_rollModifier);
		float length = Mathf.Abs(m_angle * Mathf.Deg2Rad * radiusB);
		float a = Mathf.Clamp01(distance / length);
		return a * m_angle;
	}

	public Vector3 PointAtDistance(float distance, float radiusOffset = 0)
	{
		Vector3 rollOffset = (radiusOffset == 0 ? Vector3.zero : Vector3.Cross(startDirection, m_normal) * radiusOffset * (1 - m_rollModifier));
		if (m_straight)
		{
			return startPoint + (startDirection * distance) + (right * radiusOffset * m_rollModifier) + rollOffset;
		}
		else
		{
			return PointAtAngle(AngleAtDistance(distance, radiusOffset), radiusOffset);
		}
	}
	/// <summary>
	/// Rotates the center-to-start direction by angle about up, then scales it by the offset
	/// radius.
	/// </summary>
	public Vector3 PointAtAngle(float angle, float radiusOffset = 0)
	{
		Vector3 rollOffset = (radiusOffset == 0 ? Vector3.zero : Vector3.Cross(startDirection, m_normal) * radiusOffset * (1 - m_rollModifier));
		float radiusB = m_radius - (radiusOffset * m_rollModifier);
		Vector3 direction = Quaternion.AngleAxis(angle, transform.up) * m_normal;
		return m_center + direction.normalized * radiusB + rollOffset;
	}

	/// <summary>
	/// The tangent is up crossed with the radial direction.
	/// </summary>
	public Vector3 DirectionAtAngle(float angle, float radiusOffset = 0)
	{
		Vector3 direction = Quaternion.AngleAxis(angle, transform.up) * m_normal;
		return Vector3.Cross(transform.up, direction);
	}
}
