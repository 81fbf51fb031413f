/*
 * Freezes game time while the checkbox is on; OnDestroy restores normal speed.
 */
using UnityEngine;

public class UICheckboxControllerTimeScale : MonoBehaviour
{
	void OnActivate(bool isActive)
	{		
		Time.timeScale = isActive ? 0f : 1f;
	}
	
	void OnDestroy()
	{
		Time.timeScale = 1f;
	}
}
