using UnityEngine;
using System.Collections;

// Written for the build: a boat in distress whose people the helicopter winches up; it tells the helicopter
// OnBeginRescue and, after the winch, OnCompleteRescue (RescueCounter, ChangeHeightOnRescue, ShowDropZonesOnRescue).
public class Rescuable : MonoBehaviour
{
	public float rescueDuration = 3.0f;
	
	public GameObject minifig;
	
	bool m_rescued;
	
	void Start()
	{
		Messenger<GameObject>.Broadcast("OnCreateBoat", gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(!m_rescued && other.CompareTag("Player"))
		{
			m_rescued = true;
			
			StartCoroutine(Rescue(other.gameObject));
		}
	}
	
	IEnumerator Rescue(GameObject helicopter)
	{
		helicopter.SendMessage("OnBeginRescue", this, SendMessageOptions.DontRequireReceiver);
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.RescueWireDown, null, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.RescueWireup, null, MessengerMode.DONT_REQUIRE_LISTENER);
		
		yield return new WaitForSeconds(rescueDuration);
		
		if(minifig)
		{
			minifig.SetActive(false);
		}
		helicopter.SendMessage("OnCompleteRescue", this, SendMessageOptions.DontRequireReceiver);
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.MiniFigRescued, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
