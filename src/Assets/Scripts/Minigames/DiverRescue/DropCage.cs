using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Written for the build: the boat's cage, dropped on the input (InputManager, Space); at the bottom it picks up the divers
// in reach that are not hiding (Divers.OnRescue) and waits for them and comes back up; all divers picked up sends "AllDiverRescued".
public class DropCage : MonoBehaviour
{
	public float depth = 10.0f;
	public float speed = 10.0f;
	public float reach = 5.0f;
	public float pickupTime = 3.0f;
	
	int m_rescued;
	bool m_dropping;
	List<Divers> m_divers;
	InputManager m_input;
	
	public int DiverRescued
	{
		get { return m_rescued; }
	}
	
	void Start()
	{
		m_input = FindObjectOfType(typeof(InputManager)) as InputManager;
		m_divers = new List<Divers>(FindObjectsOfType(typeof(Divers)) as Divers[]);
	}
	
	void Update()
	{
		if(m_input.Enabled && !m_dropping && m_input.GetKeyDown(KeyCode.Space))
		{
			StartCoroutine("Drop");
		}
	}
	
	IEnumerator Drop()
	{
		m_dropping = true;
		Vector3 top = transform.localPosition;
		Vector3 bottom = top - Vector3.up * depth;
		
		Messenger<DiverRescueAudio.AudioDiverRescue, string>.Broadcast("Audio", DiverRescueAudio.AudioDiverRescue.Drop, null, MessengerMode.DONT_REQUIRE_LISTENER);
		while(transform.localPosition != bottom)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, bottom, speed * Time.deltaTime);
			yield return 0;
		}
		Messenger<DiverRescueAudio.AudioDiverRescue, string>.Broadcast("Audio", DiverRescueAudio.AudioDiverRescue.Drop, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
		
		for(int i = m_divers.Count - 1; i >= 0; i--)
		{
			Vector3 offset = m_divers[i].transform.position - transform.position;
			offset.y = 0;
			if(offset.magnitude <= reach && m_divers[i].OnRescue(transform))
			{
				m_divers.RemoveAt(i);
				m_rescued++;
			}
		}
		yield return new WaitForSeconds(pickupTime);
		
		while(transform.localPosition != top)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, top, speed * Time.deltaTime);
			yield return 0;
		}
		m_dropping = false;
		
		if(m_divers.Count == 0)
		{
			Messenger.Broadcast("AllDiverRescued", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
