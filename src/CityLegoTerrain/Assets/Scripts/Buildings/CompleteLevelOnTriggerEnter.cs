/*
 * Broadcasts a successful CompleteLevel when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class CompleteLevelOnTriggerEnter : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			bool success = true;
			Messenger<bool>.Broadcast("CompleteLevel", success, MessengerMode.DONT_REQUIRE_LISTENER);	
		}
	}
}
