/*
 * Tags a GameObject with the land trailer type it represents.
 */
using UnityEngine;

public class LandTrailerTemplate : MonoBehaviour 
{
	public LandTrailerType type;
}
