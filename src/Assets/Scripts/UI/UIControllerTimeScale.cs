/*
 * Each click toggles Time.timeScale between 0 and 1; OnDestroy restores 1.
 */
using UnityEngine;

public class UIControllerTimeScale : MonoBehaviour
{
	void OnClick()
	{		
		Time.timeScale = Time.timeScale > 0f ? 0f : 1f;
	}
	
	void OnDestroy()
	{
		Time.timeScale = 1f;
	}
}
