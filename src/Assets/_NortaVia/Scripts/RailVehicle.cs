using UnityEngine;

/// <summary>
/// Written from its caller (Train): a wagon or locomotive of a train, with its two axles on the rails and how far
/// its body reaches beyond them, front and rear.
/// </summary>
public class RailVehicle : MonoBehaviour
{
	public Transform frontAxle;
	public Transform rearAxle;

	public float frontExtent = 0f;
	public float rearExtent = 0f;
}
