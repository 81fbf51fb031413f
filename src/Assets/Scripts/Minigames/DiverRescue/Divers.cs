/*
 * Controls one diver as a small state machine: each Update first checks enemy distance, then runs
 * the current state. Explore circles the diver around diverSpot. Any enemy-tagged object within
 * sharkDistance forces Hidden unless a rescue is under way, and Hidden runs Hide to swim to the
 * nearest hide spot, wait and come back to Explore. OnRescue lets a cage claim the diver unless it
 * is hiding, after which Rescue swims it into the cage and parents it there. The m_hide and
 * m_rescue flags keep each coroutine from restarting while its state persists.
 */
using System.Collections;
using UnityEngine;

public class Divers : MonoBehaviour
{
	public enum State
	{
		None,
		Explore,
		Hidden,
		Rescue
	}
	
	public float sharkDistance = 20.0f;
	public float speed = 10.0f;
	public Transform diverSpot;
	public GameObject badge;
	
	bool m_hide = false;
	bool m_rescue = false;
	float m_time = 0;
	
	State m_state = State.None;

	Transform hideSpot;
	Transform cageSpot;
	Animator m_animator;
	GameObject[] sharks;
	
	HideSpot[] hideSpots;
	
	
	void Awake()
	{
		sharks = GameObject.FindGameObjectsWithTag( "Enemy" );
		m_animator = GetComponentInChildren<Animator>();
		
		hideSpots = FindObjectsOfType( typeof( HideSpot ) ) as HideSpot[];
		
		// Snaps the diver to diverSpot's height; the nearest hide spot is picked once here and
		// never re-chosen.
		transform.position = new Vector3( transform.position.x, diverSpot.position.y, transform.position.z );
		
		GetHideSpot();
	}
	
	void Update()
	{
		CheckDistanceFromSharks();
		Progress();
	}
	
	public bool OnRescue( Transform cage )
	{
		if ( m_state != State.Hidden )
		{
			cageSpot = cage;
			SetState( State.Rescue );
			return true;
		}
		return false;
	}
	
	void Progress()
	{
		switch ( m_state )
		{
			case State.None:
			break;

			case State.Explore:
				Explore();
			break;
			
			case State.Hidden:
				if ( !m_hide )
				{
					StartCoroutine("Hide");
				}
			break;
			
			case State.Rescue:
				if ( !m_rescue )
				{
					StartCoroutine("Rescue");
				}
			break;
		}
	}
	
	public void SetState( State state )
	{
		if ( m_state != state )
		{
			m_state = state;
		}
	}
	
	void Explore()
	{
		// Orbits at speed degrees per second around a vertical axis; at 10, a full circle takes 36
		// seconds.
		transform.RotateAround( diverSpot.position, Vector3.up, speed * Time.deltaTime );
		
		// The cross product with up gives the orbit's horizontal tangent; its negation is the
		// heading the diver eases toward each frame.
		Vector3 normal = Vector3.Cross( transform.position - new Vector3( diverSpot.position.x, 0.0f, diverSpot.position.z ), Vector3.up );
		
		Quaternion lookRot = Quaternion.LookRotation( normal * -1 );
		transform.rotation = Quaternion.Slerp( transform.rotation, lookRot, Time.deltaTime * 5.0f );
	}
	
	bool CheckDistanceFromSharks()
	{
		for ( int i = 0; i < sharks.Length; i++ )
		{
			float dist = Vector3.Distance( sharks[i].transform.position, transform.position );
			// Divers being rescued ignore enemies; the check returns at the first enemy in range.
			if ( dist < sharkDistance && m_state != State.Rescue )
			{
				SetState( State.Hidden );
				return true;
			}
		}
		return false;
	}
	
	void GetHideSpot()
	{
		// Any spot 9999 or more units away is never chosen.
		float minDist = 9999.0f;
		for ( int i = 0; i < hideSpots.Length; i++ )
		{
			float dist = Vector3.Distance( ( hideSpots[ i ] ).transform.position, transform.position );
			if ( dist < minDist )
			{
				minDist = dist;
				hideSpot = ( hideSpots[i] ).transform;
			}
		}
	}

	IEnumerator Rescue()
	{
		float delay = 3.0f;

		m_rescue = true;

		Vector3 from = transform.position;
		Vector3 to = cageSpot.position;
		Vector3 direction = new Vector3( to.x, 0, to.z ) - new Vector3( from.x, 0, from.z );
		Quaternion rotation = transform.rotation;
		Vector3 fwd = transform.forward;

		m_time = 0.0f;
		while( m_time < delay )
		{
			m_time += Time.deltaTime;

			// For the first 90 percent of the three seconds the diver turns toward the cage on the
			// horizontal plane; the turn's t is m_time / 0.9, so it completes after 0.9 seconds.
			if( m_time / delay < 0.9f)
			{
				transform.rotation = Quaternion.Slerp( rotation, Quaternion.LookRotation( direction.normalized ), m_time / 0.9f );
				fwd = transform.forward;
			}
			else
			{
				badge.SetActive(false);
				// The last 10 percent is mapped onto 0 to 1 to align with the cage's forward; at
				// 2.85 seconds, 0.95 of the delay, it is halfway.
				transform.forward = Vector3.Lerp( fwd, cageSpot.forward, (m_time / delay - 0.9f) * 10.0f );
			}
			transform.position = Vector3.Lerp( from, to, m_time / delay );;
			yield return 0;
		}

		Messenger<DiverRescueAudio.AudioDiverRescue, string>.Broadcast( "Audio", DiverRescueAudio.AudioDiverRescue.Pickup, null, MessengerMode.DONT_REQUIRE_LISTENER );

		m_animator.SetBool( "Hide", true );
		// With a zero local pose the diver rides with the cage from here on; m_rescue is never
		// cleared, so Rescue runs only once per diver.
		transform.parent = cageSpot;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}

	IEnumerator Hide()
	{
		float delay = 3.0f;

		m_hide = true;
		badge.SetActive(false);

		Vector3 from = transform.position;
		Vector3 to = hideSpot.position;
		Vector3 direction = new Vector3( to.x, 0, to.z ) - new Vector3( from.x, 0, from.z );
		Quaternion rotation = transform.rotation;

		Messenger<DiverRescueAudio.AudioDiverRescue, string>.Broadcast( "Audio", DiverRescueAudio.AudioDiverRescue.Warning, null, MessengerMode.DONT_REQUIRE_LISTENER );

		m_time = 0.0f;
		Vector3 fwd = transform.forward;
		while( m_time < delay )
		{
			m_time += Time.deltaTime;
			if( m_time / delay < 0.9f)
			{
				transform.rotation = Quaternion.Slerp( rotation, Quaternion.LookRotation( direction.normalized ), m_time / 0.9f);
				fwd = transform.forward;
			}
			else
			{
				transform.forward = Vector3.Lerp( fwd, hideSpot.forward, (m_time / delay - 0.9f) * 10.0f );
			}

			transform.position = Vector3.Lerp( from, to, m_time / delay );;
			yield return 0;
		}

		m_animator.SetBool( "Hide", true );

		// Stays hidden five seconds before swimming back.
		yield return new WaitForSeconds(5.0f);
		
		direction = new Vector3( from.x, 0, from.z ) - new Vector3( to.x, 0, to.z );
		rotation = transform.rotation;

		m_animator.SetBool( "Hide", false );
		
		m_time = 0.0f;
		while( m_time < delay )
		{
			m_time += Time.deltaTime;
			// The return turn uses m_time directly, so it completes within the first second while
			// the position takes the full three.
			transform.rotation = Quaternion.Slerp( rotation, Quaternion.LookRotation( direction.normalized ), m_time );
			transform.position = Vector3.Lerp( to, from, m_time / delay );;
			yield return 0;
		}

		// If an enemy is still in range, the next Update sets Hidden again and the whole hide
		// repeats.
		SetState( State.Explore );
		m_hide = false;
		badge.SetActive(true);
	}
}
