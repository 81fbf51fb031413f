/*
 * An empty MonoBehaviour whose Update runs each frame and does nothing.
 */
using UnityEngine;

public class BackButtonHandling : MonoBehaviour 
{
	void Update ()
	{
	}
}
