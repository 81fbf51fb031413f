/*
 * While update is set, moves the object from start to destination in 0.7 seconds as it turns, then
 * puts it back at start one second later. The renderer is shown only when the player is within
 * distance and faces roughly the same way as the object.
 */
using UnityEngine;

public class BoatBridge : MonoBehaviour {

	public bool update;
	
	public Transform start;
	public Transform destination;
	public float distance = 15;
	
	
	private GameObject player;
	private Renderer m_renderer;
	private float m_time;
	
	
	void Awake () {
	
		player = GameObject.FindGameObjectWithTag("Player");
		m_renderer = GetComponentInChildren<Renderer>();
	}
	
	void CreateObject()
	{

		update = true;	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(update){
			m_time += Time.deltaTime;
			// t reaches 1 at 0.7 s. Lerp clamps t, so the position then equals destination
			// exactly, which ends the move. The rotation uses t*3, so it finishes after about 0.23
			// s.
			float t =  m_time/ .7f;
			 
			
			transform.position = Vector3.Lerp(start.position, destination.position,t);
			transform.rotation = Quaternion.Slerp(start.rotation, Quaternion.LookRotation(-destination.forward), t * 3);
			if(transform.position == destination.position){
				update = false;
				m_time = 0;
				Invoke("Reset", 1f);
			}
		}
		
		// A dot product above 0 means the player's forward lies within 90 degrees of the object's
		// forward.
		if(Vector3.Distance(transform.position, player.transform.position) < distance && Vector3.Dot(player.transform.forward, transform.forward) > 0f){
			m_renderer.enabled = true;
		}else{
			m_renderer.enabled = false;
		}
	}
	
	
	private void Reset()
	{
		transform.position = start.position;
	}
}
