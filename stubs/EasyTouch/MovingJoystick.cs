// Replacement of EasyTouch's MovingJoystick (outside code, not served by any registry): the event argument an EasyJoystick sends.
using UnityEngine;

public class MovingJoystick
{
	public EasyJoystick joystick;
	public string joystickName;
	public Vector2 joystickAxis;
}
