using UnityEngine;

/// <summary>
/// A part of a garage vehicle (a ladder) that an interaction eases between minAngle (closed, position 0) and maxAngle
/// (open, position 1), as a RotatableObject; with inverseAngle it turns the other way about its axis, as RotateLadder sets
/// when the ladder is closed and pulled from its other side. CurrentAngle is the angle it stands at, minAngle when closed.
/// </summary>
public class EaseBetweenAngle : RotatableObject
{
	public bool inverseAngle;
	private Vector3 m_axis;

	public float CurrentAngle
	{
		get { return position * scale + minAngle; }
	}

	void Start()
	{
		m_axis = axis;
	}

	protected override void Update()
	{
		axis = inverseAngle ? -m_axis : m_axis;
		base.Update();
	}
}
