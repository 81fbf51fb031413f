using UnityEngine;

/// <summary>
/// The mouse presses and releases that reach the 3D world: those that no NGUI widget caught on its way.
/// LotInput selects lots with them.
/// </summary>
public class InputEventFallthrough : SingletonBehaviour<InputEventFallthrough>
{
	public bool GetMouseButtonDown()
	{
		return Input.GetMouseButtonDown(0) && !IsOverUI();
	}
	
	public bool GetMouseButtonUp()
	{
		return Input.GetMouseButtonUp(0) && !IsOverUI();
	}
	
	private bool IsOverUI()
	{
		return UICamera.hoveredObject != null;
	}
}
