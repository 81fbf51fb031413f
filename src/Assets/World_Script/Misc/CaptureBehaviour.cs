/*
 * Ends the level as a win, once only. This happens when an Enemy-tagged collider enters the
 * trigger, or when an Enemy-layer object inside it faces this object and heads the same way.
 */
using UnityEngine;

public class CaptureBehaviour : MonoBehaviour
{
	bool m_capture;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Enemy"))
		{
			if(!m_capture)
			{
				m_capture = true;
	
				Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(m_capture)
		{
			return;
		}

		if(LayerMask.LayerToName(other.gameObject.layer) == "Enemy")
		{
			// A dot above 0.3 puts this object within about 72 degrees of the other's forward
			// direction. The next test requires the two forward vectors to be less than 90 degrees
			// apart.
			float dot = Vector3.Dot(other.transform.forward, (transform.position - other.transform.position).normalized);

			if(dot > 0.3f)
			{
				if(Vector3.Dot(transform.forward, other.transform.forward) > 0.0f)
				{
					m_capture = true;

					Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
				}
			}			
		}
	}
}
