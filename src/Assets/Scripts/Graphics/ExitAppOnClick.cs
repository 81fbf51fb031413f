/*
 * On click, asks the application to quit.
 */
using UnityEngine;

public class ExitAppOnClick : MonoBehaviour {	
	public void OnClick()
	{
		Application.Quit();
	}
}
