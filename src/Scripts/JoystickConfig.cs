/*
 * Copies the four inspector clamp values onto the EasyJoystick on this object every frame, so
 * edits apply while running, and subscribes an empty handler to the static move event.
 */
using UnityEngine;

public class JoystickConfig : MonoBehaviour 
{

	private EasyJoystick _joystick;

	public float clampXMin = 10;
	public float clampXMax = 10;
	public float clampYMin = 10;
	public float clampYMax = 10;
	
	void Start()
	{ 
		_joystick = GetComponent( typeof( EasyJoystick )) as EasyJoystick;
		EasyJoystick.On_JoystickMove += OnJoystickMove;
	}
	
	// Called when there is an update for the joystick
	void OnJoystickMove(MovingJoystick move)
	{
	}
	
	void Update()
	{
		if( _joystick != null )
		{
			_joystick.clampYMin = this.clampYMin;
			_joystick.clampYMax = this.clampYMax;
			_joystick.clampXMin = this.clampXMin;
			_joystick.clampXMax = this.clampXMax;
		}
	}
}
