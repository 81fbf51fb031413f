// Replacement of EasyTouch's EasyJoystick (outside code, not served by any registry): called members only; it reports the axis the host set.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);

	public static event JoystickMoveHandler On_JoystickMove;

	public bool enable = true;
	public GameObject receiverGameObject;
	public float clampXMax, clampXMin, clampYMax, clampYMin;

	// The stick position in [-1, 1] on each axis, as a finger on the stick would set it.
	public Vector2 JoystickAxis { get; set; }

	bool m_sendEnd = true;

	void Update()
	{
		if (!enable) return;
		if (JoystickAxis != Vector2.zero)
		{
			m_sendEnd = false;
			CreateEvent("On_JoystickMove");
		}
		else if (!m_sendEnd)
		{
			CreateEvent("On_JoystickMoveEnd");
			m_sendEnd = true;
		}
	}

	void CreateEvent(string message)
	{
		MovingJoystick move = new MovingJoystick();
		move.joystick = this;
		move.joystickName = name;
		move.joystickAxis = JoystickAxis;
		if (message == "On_JoystickMove" && On_JoystickMove != null) On_JoystickMove(move);
		if (receiverGameObject != null) receiverGameObject.SendMessage(message, move, SendMessageOptions.DontRequireReceiver);
	}
}
