/*
 * Relays OnSpeedEvent messages to target unless target is unset or this object.
 */
using UnityEngine;

public class ForwardSpeedEvents : MonoBehaviour
{
	public GameObject target;

	void OnSpeedEvent(SpeedEvent speedEvent)
	{
		if (null != target && target != gameObject)
			target.SendMessage("OnSpeedEvent", speedEvent, SendMessageOptions.DontRequireReceiver);
	}
}
