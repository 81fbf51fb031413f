// Replacement of the Unity community ocean shader's Ocean (outside code): called members only; the sea is flat at the transform's height.
using UnityEngine;

public class Ocean : MonoBehaviour
{
	public float GetWaterHeightAtLocation(float x, float y)
	{
		return transform.position.y;
	}
}
