/*
 * Adds a score when a collider leaves a trigger box built beside this object, unless a Player or
 * Enemy has hit the object first. OnTrackInstantiate creates the detector, a hit disables it, and
 * OnReset arms it again.
 */
using UnityEngine;

/// <summary>
/// Add score when avoid an object
/// </summary>
public class AvoidanceScore : MonoBehaviour
{
	public int value = 0;
	public Vector3 size = new Vector3(25,2,1);
	
	GameObject m_detector;
	
	bool m_valid = true;

	void OnTrackInstantiate(TrackDecoration decoration)
	{
		m_detector = new GameObject("Avoidance Detector");
		m_detector.transform.parent = transform;
		// Puts the detector on the opposite side of the decoration's offset along local x.
		m_detector.transform.localPosition = new Vector3(-decoration.offset,0,0);
		m_detector.transform.localRotation = Quaternion.identity;
		
		BoxCollider col = m_detector.AddComponent<BoxCollider>();
		col.isTrigger = true;
		col.size = size;
		// Raises the center by half the height so the box rests on the local origin; with size.y 2
		// it spans y 0 to 2.
		col.center = new Vector3(0,size.y*0.5f,0);
	}
	
	void OnReset()
	{
		m_valid = true;
		if(m_detector)
			m_detector.SetActive(true);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.tag == "Player" || collision.collider.tag == "Enemy")
		{
			m_valid = false;
			m_detector.SetActive(false);
			return;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// The score event is sent to the object that left the trigger, and whichever of its
		// components handles OnScoreEvent records it.
		if(m_valid)
			other.SendMessage("OnScoreEvent",new ScoreEvent("Avoidance",value),SendMessageOptions.DontRequireReceiver);
	}
}
