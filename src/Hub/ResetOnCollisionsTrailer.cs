using UnityEngine;

/// <summary>
/// Puts a trailer straight back behind its target when it collides with something.
/// </summary>
public class ResetOnCollisionsTrailer : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
		Trailer trailer = GetComponent<Trailer>();
		if (!trailer || !trailer.target)
			return;

		transform.rotation = trailer.target.rotation;
		transform.position += trailer.target.position - transform.TransformPoint(trailer.offset);
	}
}
