/*
 * Builds a track from a chain of Arc pieces, each starting where the previous piece's control
 * ends. A position is an index plus current, where current is a distance on straight pieces and an
 * angle in degrees on curves. Calculate links and recomputes every piece, then stores each piece's
 * starting distance in m_lengths. MoveDistance moves a Runner's transform across piece boundaries,
 * carrying what is left over. It returns the distance still unspent past either end of the chain.
 */
using UnityEngine;

public class ArcTrack : Track
{
	public Arc[] arcs = new Arc[0];

	private float[] m_lengths = null;

	protected override void Awake()
	{
		Calculate();

		base.Awake();
	}

	/// <summary>
	/// Recomputes the total length whenever gizmos draw, so the editor shows current sums.
	/// </summary>
	void OnDrawGizmos()
	{
		m_length = 0;
		for (int i = 0; i < arcs.Length; i++)
		{
			m_length += arcs[i].length;
		}
	}

	public override Vector3 startDirection
	{
		get
		{
			if (arcs.Length > 0)
			{
				return arcs[0].startDirection;
			}

			return Vector3.zero;
		}
	}
	public override Vector3 startPoint
	{
		get
		{
			if (arcs.Length > 0)
			{
				return arcs[0].startPoint;
			}

			return transform.position;
		}
	}
	public override Vector3 endDirection
	{
		get
		{
			if (arcs.Length > 0)
			{
				return arcs[arcs.Length - 1].endDirection;
			}

			return Vector3.zero;
		}
	}
	public override Vector3 endPoint
	{
		get
		{
			if (arcs.Length > 0)
			{
				return arcs[arcs.Length - 1].endPoint;
			}

			return transform.position;
		}
	}

	public override int segments
	{
		get { return arcs.Length; }
	}

	/// <summary>
	/// The result uses current's units: length for straight pieces, degrees for curves.
	/// </summary>
	public override float GetMax(int index)
	{
		Arc arc = arcs[Mathf.Clamp(index, 0, segments - 1)];

		if (arc.straight)
		{
			return arc.length;
		}
		else
		{
			return arc.angle;
		}
	}
	public override Vector3 GetPoint(int index, float current, float offset = 0)
	{
		Arc arc = arcs[Mathf.Clamp(index, 0, segments - 1)];

		if (arc.straight)
		{
			return arc.PointAtDistance(current, offset);
		}
		else
		{
			return arc.PointAtAngle(current, offset);
		}
	}
	public override Vector3 GetDirection(int index, float current, float offset = 0)
	{
		Arc arc = arcs[Mathf.Clamp(index, 0, segments - 1)];

		if (arc.straight)
		{
			return arc.startDirection;
		}
		else
		{
			return arc.DirectionAtAngle(current, offset);
		}
	}

	public override float GetDistance(int index, float current, float offset = 0)
	{
		index = Mathf.Clamp(index, 0, segments - 1);

		// Adds the piece's starting distance: with pieces of 10 and 20, index 1 and straight
		// current 5 gives 15. Before Calculate has run, the start offset is 0.
		float length = (null != m_lengths && m_lengths.Length > index) ? m_lengths[index] : 0;

		Arc arc = arcs[index];
		if (arc.straight)
		{
			return length + current;
		}
		else
		{
			return length + arc.DistanceAtAngle(current, offset);
		}
	}

	public override float MoveDistance(Runner target, float distance, ref int index, ref float current)
	{
		// An index of int.MaxValue means the track's end: current gains the last piece's full
		// length or angle, and the clamp below selects that piece.
		if (int.MaxValue == index)
		{
			if (arcs[segments - 1].straight)
			{
				current += arcs[segments - 1].length;
			}
			else
			{
				current += arcs[segments - 1].angle;
			}
		}

		index = Mathf.Clamp(index, 0, segments - 1);

		// Zero distance only places the target at its stored position and heading.
		if (distance == 0)
		{
			if (arcs[index].straight)
			{
				target.transform.position = arcs[index].PointAtDistance(current, target.offset);
				target.transform.forward = arcs[index].startDirection;
			}
			else
			{
				target.transform.position = arcs[index].PointAtAngle(current, target.offset);
				target.transform.rotation = Quaternion.LookRotation(arcs[index].DirectionAtAngle(current, target.offset), Vector3.up);
			}
		}
		else
		{
			while (distance != 0 && arcs.Length > 0)
			{
				Arc arc = arcs[index];

				// Converts current to a distance along the offset path so it can be compared with
				// Length; straight pieces use current as is.
				float start = (arc.straight) ? current : arc.DistanceAtAngle(current, target.offset);
				float finish = start + distance;

				// Overrun: with length 10, start 8 and distance 5, finish is 13 and 3 carries into
				// the next piece at current 0, or is returned past the last piece.
				if (finish > arc.Length(target.offset))
				{
					distance = finish - arc.Length(target.offset);

					if (arc.straight)
					{
						current = arc.length;
						target.transform.position = arc.PointAtDistance(arc.length, target.offset);
					}
					else
					{
						current = arc.angle;
						target.transform.position = arc.PointAtAngle(arc.angle, target.offset);
					}
					target.transform.forward = arc.endDirection;

					if (index >= (segments - 1))
					{
						return distance;
					}
					else
					{
						index++;
						current = 0;
					}
				}
				else if (finish < 0)
				{
					distance = finish;
					target.transform.position = arc.PointAtDistance(0, target.offset);
					target.transform.forward = arc.startDirection;

					if (index >= 1)
					{
						index--;
						arc = arcs[index];

						if (arc.straight)
						{
							current = arc.length;
						}
						else
						{
							current = arc.angle;
						}
					}
					else
					{
						return distance;
					}
				}
				else
				{
					if (arc.straight)
					{
						current = start + distance;
						target.transform.position = arc.PointAtDistance(current, target.offset);
						target.transform.forward = arc.startDirection;
					}
					else
					{
						current = arc.AngleAtDistance(start + distance, target.offset);
						target.transform.position = arc.PointAtAngle(current, target.offset);
						target.transform.rotation = Quaternion.LookRotation(arc.DirectionAtAngle(current, target.offset), Vector3.up);
					}
					distance = 0;
				}
			}
		}

		return distance;
	}

	/// <summary>
	/// New pieces start at the track's origin; Calculate then links each one to the end of the
	/// piece before it.
	/// </summary>
	public Arc AddArc(float angle = 0, float length = 10)
	{
		GameObject g = new GameObject("(" + (arcs.Length + 1) + ") Arc");
		g.transform.parent = transform;
		g.transform.localPosition = Vector3.zero;
		g.transform.localRotation = Quaternion.identity;

		Arc a = g.AddComponent<Arc>();
		a.Calculate(angle, length);

		Arc[] newArcs = new Arc[arcs.Length + 1];
		for (int i = 0; i < arcs.Length; i++)
		{
			newArcs[i] = arcs[i];
		}
		newArcs[arcs.Length] = a;
		arcs = newArcs;

		Calculate();

		return a;
	}

	public void Calculate()
	{
		for (int i = 0; i < arcs.Length; i++)
		{
			if (null != arcs[i])
			{
				if (i > 0)
				{
					// The link setter moves this piece to the previous piece's end, so it must run
					// before this piece is recalculated. Going in order makes each end final
					// before the next piece links to it.
					arcs[i].link = arcs[i - 1].control;
				}

				arcs[i].Calculate(arcs[i].angle, arcs[i].length);
			}
		}

		// Prefix sums: lengths 10, 20 and 5 give starts 0, 10 and 30 and a total of 35.
		m_lengths = new float[arcs.Length];
		m_length = 0;
		for (int i = 0; i < arcs.Length; i++)
		{
			m_lengths[i] = m_length;
			m_length += arcs[i].length;
		}
	}
}
