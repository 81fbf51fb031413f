/*
 * Wraps Unity's Input for the "Horizontal" and "Vertical" axes and for key state, so other scripts
 * read input through one component. The methods shown do not consult Enabled.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	
	
	public bool Enabled {get;set;}
	
	/// <summary>
	/// Raw values skip Unity's axis smoothing. The non-raw variants below return the smoothed
	/// value.
	/// </summary>
	public float GetHorizontalInputRaw()
	{
		return Input.GetAxisRaw("Horizontal");
	}
	
	public float GetVerticalInputRaw()
	{
		return Input.GetAxisRaw("Vertical");
	}
	
	
	public float GetHorizontalInput()
	{
		return Input.GetAxis("Horizontal");
	}
	
	public float GetVerticalInput()
	{
		return Input.GetAxis("Vertical");
	}
	
	public bool GetPressKey(KeyCode code)
	{
		return Input.GetKey(code);
	}
	
	public bool GetKeyDown(KeyCode code)
	{
		return Input.GetKeyDown(code);
	}
	
}
