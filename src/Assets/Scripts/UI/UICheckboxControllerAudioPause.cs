/*
 * Pauses the AudioManager singleton when the checkbox turns on and resumes it when it turns off.
 */
using UnityEngine;

public class UICheckboxControllerAudioPause : MonoBehaviour
{
	void OnActivate(bool isActive)
	{
		if(isActive)
		{
			SingletonBehaviour<AudioManager>.Instance.Pause();
		}
		else
		{
			SingletonBehaviour<AudioManager>.Instance.Resume();
		}
	}
}
