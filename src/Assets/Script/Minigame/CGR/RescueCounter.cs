using UnityEngine;

// Written for the build: on the coast guard helicopter, the people it carries and those it has saved at the drop zone (UIRescueCounter shows rescued/required).
public class RescueCounter : MonoBehaviour
{
	public int required = 3;
	
	public int rescued;
	
	int m_carried;
	
	void OnCompleteRescue(Rescuable target)
	{
		m_carried++;
	}
	
	void OnCompleteSave()
	{
		if(m_carried > 0)
		{
			Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.MiniFigDropOffSafe, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		rescued += m_carried;
		
		m_carried = 0;
	}
}
