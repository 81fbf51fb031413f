using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    public float delay = 1f;

	// Use this for initialization
	void Start ()
	{
		// Destroys the whole GameObject, delay seconds after Start.
		Destroy(gameObject, delay);
	}
}
