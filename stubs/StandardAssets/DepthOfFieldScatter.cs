// Replacement of Unity 4 Standard Assets' DepthOfFieldScatter (Image Effects, Pro only): plain; it keeps its focal target and draws nothing.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DepthOfFieldScatter : MonoBehaviour
{
	public Transform focalTransform;
}
