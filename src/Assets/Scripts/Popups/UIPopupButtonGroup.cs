/*
 * Lays out a row of popup buttons centered on x = 0 with `spacing` between them, optionally
 * leaving one button out. `Hide` repositions the row, while `Show` and `HideWithoutChanges` only
 * toggle one button's active state and leave the positions alone.
 */
using UnityEngine;

public class UIPopupButtonGroup : MonoBehaviour 
{	
	public GameObject[] buttons;
	public float spacing = 200f;

	public void ShowAll()
	{
		Hide(PopupButtonType.None);
	}
	
	/// <summary>
	/// Each visible button moves `spacing` to the right of the previous one. For example, with 3
	/// buttons, spacing 200 and type 1, the count drops to 2, so the start is -100: button 0 goes
	/// to -100 and button 2 goes to 100. If the type's integer falls outside the array, nothing is
	/// hidden and every button is centered.
	/// </summary>
	public void Hide(PopupButtonType type)
	{
		int length = buttons.Length;
		if ((int)type < length && (int)type > -1) 
		{
			length--;
		}

		float start = -((length-1) * spacing * 0.5f);

		for (int i=0; i<buttons.Length; ++i) 
		{
			if (i == (int)type)
			{
				buttons[i].SetActive(false);
			}
			else
			{
				buttons[i].SetActive(true);
				Vector3 pos = buttons[i].transform.localPosition;
				pos.x = start;
				buttons[i].transform.localPosition = pos;
				start += spacing;
			}
		}		
	}

	public void Show(PopupButtonType type)
	{
		for (int i=0; i<buttons.Length; ++i) 
		{
			if (i == (int)type)
			{
				buttons[i].SetActive(true);
			}
		}
	}

	public void HideWithoutChanges(PopupButtonType type)
	{
		for (int i=0; i<buttons.Length; ++i) 
		{
			if (i == (int)type)
			{
				buttons[i].SetActive(false);
			}
		}
	}
}
