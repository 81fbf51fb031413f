/*
 * Bobs and rocks the object with a cosine wave whose rate is picked once from
 * frequencyMin..frequencyMax. On first contact with the Water layer it makes the rigidbody
 * kinematic and turns its collider off.
 */
using UnityEngine;

public class FackeBoyancy : MonoBehaviour
{
	
	private float randomInterval;
	public float frequencyMin = 1f;
	public float frequencyMax = 2f;
	private float magnitude = 0.005f;

	// Use this for initialization
	void Start ()
	{
		randomInterval = Random.Range (frequencyMin, frequencyMax);
	}
    
	// Update is called once per frame
	void Update ()
	{
		transform.position += Mathf.Cos (Time.time * randomInterval) * magnitude * -Vector3.up;
		transform.eulerAngles += Mathf.Cos (Time.time * randomInterval) * 2f * Vector3.right;
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (collision.collider.gameObject.layer == LayerMask.NameToLayer ("Water")) {
			// From here on, only the Update wave moves the object.
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			collider.enabled = false;
		}
	}

}
