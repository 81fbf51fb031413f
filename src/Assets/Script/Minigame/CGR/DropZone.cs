using UnityEngine;

// Written for the build: the rescue boat where the helicopter leaves the people it carries (the helicopter's RescueCounter and ShowDropZonesOnRescue hear OnCompleteSave).
public class DropZone : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			other.SendMessage("OnCompleteSave", SendMessageOptions.DontRequireReceiver);
		}
	}
}
