/*
 * Destroys this GameObject on an EndOfTrack message, whatever the track.
 */
using UnityEngine;

public class DestroyAtEndOfTrack : MonoBehaviour
{
	void EndOfTrack(Track track)
	{
		Destroy(gameObject);
	}
}
