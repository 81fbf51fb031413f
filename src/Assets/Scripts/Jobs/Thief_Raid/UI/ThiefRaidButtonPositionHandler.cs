/*
 * Keeps only one of two catch buttons usable at a time, starting with the Left button. When
 * neither button is hovered or pressed and a new touch begins, both are disabled. One is then
 * re-enabled by screen half: a touch on the right half selects Side.Left and a touch on the left
 * half selects Side.Right. Enabling and disabling is done both through the button state and
 * through the button's collider.
 */
using UnityEngine;

public class ThiefRaidButtonPositionHandler : MonoBehaviour 
{
	enum Side{
		Right,
		Left	
	}
	
	GameObject leftButton;
	GameObject rightButton;
	
	UIButton leftUIButton;
	UIButton rightUIButton;
	
	EasyTouch m_joystick;
	
	/// <summary>
	/// The child paths are fixed; if either is missing, Find returns null and the access throws.
	/// </summary>
	void Awake()
	{
		leftButton = transform.Find("Camera/Panel/Left/Animation/CatchButton").gameObject;
		rightButton = transform.Find("Camera/Panel/Right/Animation/CatchButton").gameObject;
		
		leftUIButton = leftButton.GetComponent<UIButton>();
		rightUIButton = rightButton.GetComponent<UIButton>();
		
		m_joystick = FindObjectOfType(typeof(EasyTouch)) as EasyTouch;
	}
	
	void Start()
	{
		SetColliderStates(Side.Left);
		SetState(Side.Left);
	}
	
	void Update() 
	{	
		// Switching is skipped while either button is hovered or pressed, so a touch on the active
		// button does not move it.
		if(rightUIButton.state != UIButtonColor.State.Hover && 
			rightUIButton.state != UIButtonColor.State.Pressed &&
			leftUIButton.state != UIButtonColor.State.Hover && 
			leftUIButton.state != UIButtonColor.State.Pressed)
		{
			// If several touches begin in one frame, the last one decides the side.
			for(int i = 0, count = Input.touchCount; i < count; i++)
			{
				var pos = Input.GetTouch(i).position;
				
				if(Input.GetTouch(i).phase == TouchPhase.Began)
				{
					
					ResetUIProperties();
					
					Side side = (pos.x > Screen.width / 2) ? Side.Left : Side.Right;
					SetState(side);
					SetColliderStates(side);
				}
			}
		}
	}

	void SetColliderStates(Side side)
	{
		if(side == Side.Left){
			leftButton.collider.enabled = true;
			rightButton.collider.enabled = false;
		}else{
			rightButton.collider.enabled = true;
			leftButton.collider.enabled = false;
		}
	}
	
	void SetState(Side side)
	{
		if(side == Side.Left){
			leftUIButton.SetState(UIButtonColor.State.Normal, true);
			rightUIButton.SetState(UIButtonColor.State.Disabled, true);
		}else{
			leftUIButton.SetState(UIButtonColor.State.Disabled, true);
			rightUIButton.SetState(UIButtonColor.State.Normal, true);
		}
	}
	
	/// <summary>
	/// Clears both buttons before SetState and SetColliderStates re-enable one of them.
	/// </summary>
	void ResetUIProperties()
	{
		leftButton.collider.enabled = false;
		rightButton.collider.enabled = false;
		
		leftUIButton.SetState(UIButtonColor.State.Disabled, true);
		rightUIButton.SetState(UIButtonColor.State.Disabled, true);
	}
}
