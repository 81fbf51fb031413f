/*
 * Destroys the target component after delay when a trigger or collision, chosen by onTrigger,
 * involves an object with the matching tag, or any object when tag is empty; it then removes
 * itself so it fires only once.
 */
using UnityEngine;

public class DestroyComponentOnCollision : MonoBehaviour {
	
	public Component target;
	public float delay;
	public bool onTrigger;
	public string tag = string.Empty;
	
	void OnTriggerEnter(Collider other)
	{
		if(onTrigger)
		{
			if(string.IsNullOrEmpty(tag) || tag == other.tag)
			{
				Destroy(target, delay);
				Destroy(this);
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(!onTrigger)
		{
			if(string.IsNullOrEmpty(tag) || tag == collision.collider.tag)
			{
				Destroy(target, delay);
				Destroy(this);
			}
		}
	}
}
