/*
 * A clickable pickup that plays a sound and broadcasts the popup for its type, then calls
 * CollectVehiclePart for one part and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehiclePart : Clickable 
{
	public VehicleType vehicleType;
	
	protected override void OnClick ()
	{				
		StartCoroutine (Click ());
	}

	IEnumerator Click ()
	{
		Messenger<UIAudio.Audio>.Broadcast ("UI_Audio", UIAudio.Audio.PieceCollected, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<VehicleType>.Broadcast ("ShowPopupVehiclePart", vehicleType, MessengerMode.DONT_REQUIRE_LISTENER);
		// The popup message goes out one frame before the part is counted.
		yield return 0;
		SingletonBehaviour<VehiclePartController>.Instance.CollectVehiclePart (vehicleType, 1, true);
		Destroy (gameObject);
	}
}
