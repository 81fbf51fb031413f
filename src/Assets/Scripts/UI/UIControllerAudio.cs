/*
 * Each click toggles the AudioManager singleton between paused and playing, according to its
 * IsPause flag.
 */
using UnityEngine;

public class UIControllerAudio : MonoBehaviour
{
	void OnClick()
	{
		if(!SingletonBehaviour<AudioManager>.Instance.IsPause)
		{
			SingletonBehaviour<AudioManager>.Instance.Pause();
		}
		else
		{
			SingletonBehaviour<AudioManager>.Instance.Resume();
		}
	}
}
