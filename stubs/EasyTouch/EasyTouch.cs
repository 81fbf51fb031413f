// Replacement of EasyTouch's EasyTouch (outside code, not served by any registry): called members only; it reads two touches from Input and raises the pinch events.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void PinchInHandler(Gesture gesture);
	public delegate void PinchOutHandler(Gesture gesture);

	public static event PinchInHandler On_PinchIn;
	public static event PinchOutHandler On_PinchOut;

	public bool enabledNGuiMode;
	public LayerMask nGUILayers;
	public List<Camera> nGUICameras = new List<Camera>();

	float m_oldPinchDistance = -1f;

	void Update()
	{
		if (Input.touchCount != 2)
		{
			m_oldPinchDistance = -1f;
			return;
		}
		float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		float delta = m_oldPinchDistance < 0f ? 0f : distance - m_oldPinchDistance;
		m_oldPinchDistance = distance;
		if (delta == 0f) return;
		Gesture gesture = new Gesture();
		gesture.deltaPinch = Mathf.Abs(delta);
		if (delta < 0f)
		{
			if (On_PinchIn != null) On_PinchIn(gesture);
		}
		else
		{
			if (On_PinchOut != null) On_PinchOut(gesture);
		}
	}
}
