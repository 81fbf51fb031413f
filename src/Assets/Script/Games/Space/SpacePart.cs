/*
 * A collectible part that drifts with a random start velocity and spin, and stays awake so it
 * never settles. It is pushed away from walls and plays a sound when hit by an enemy. When the
 * player touches it, it removes its parent object and broadcasts "SpacePartCollected".
 */
using UnityEngine;

public class SpacePart : MonoBehaviour {

	private float m_randomVelocity = 1f;
	
	
	// Use this for initialization
	void Start () {
		
		// Each x and y component lies in [-1, 1], and z is 0, so the part moves only within the
		// flat play plane.
		rigidbody.velocity = new Vector3(Random.Range(-m_randomVelocity, m_randomVelocity), Random.Range(-m_randomVelocity, m_randomVelocity), 0);
		rigidbody.angularVelocity = new Vector3(Random.Range(-m_randomVelocity, m_randomVelocity), Random.Range(-m_randomVelocity, m_randomVelocity), 0);
	
	}
	
	void Update () {
	
		// Waking the body every frame keeps physics running on it even after it slows almost to a
		// stop.
		if(rigidbody.IsSleeping())
		{
			rigidbody.WakeUp();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		
		if(other.CompareTag("Player")){
			// The parent object is destroyed, not this one, so this part must sit under the
			// spawned prefab's root.
			Destroy(transform.parent.gameObject);
			
			Messenger.Broadcast("SpacePartCollected");
		}
	}
	
	
	void OnCollisionEnter(Collision collision) {
     
		if (LayerMask.LayerToName(collision.gameObject.layer) == "Wall") {
			
			// Each contact adds its own push of 80 along the normal, so a hit with several
			// contacts pushes harder.
			foreach(ContactPoint contact in collision.contacts)
				rigidbody.AddForce (contact.normal * 80);
			
			
    	}else if(LayerMask.LayerToName(collision.gameObject.layer) == "Enemy"){
			
			Messenger<SpaceAudio.AudioSpace, string>.Broadcast("Audio", SpaceAudio.AudioSpace.RockOnPlastic, null, MessengerMode.DONT_REQUIRE_LISTENER);	
		}
	}
	
	
	
	
	
}
