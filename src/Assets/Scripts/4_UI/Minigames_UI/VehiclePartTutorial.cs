/*
 * Clickable tutorial vehicle part. Awake takes the vehicle type from any VehiclePart component,
 * removes that component and finds the part popup. A click runs Click, which hides the arrow,
 * whitens the popup's sprites and labels, plays the pickup sound and shows the popup. It then
 * collects one part and hides this object. After four seconds it checks rewards, completes the
 * tutorial step and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class VehiclePartTutorial : Clickable
{
	public VehicleType vehicleType;
	
	UIPopupVehiclePart popupPart;
	
	void Awake()
	{
		VehiclePart part = GetComponent<VehiclePart>();

		if(part!=null)
		{
			vehicleType = part.vehicleType;
			Destroy(part);
		}
		
		popupPart = FindObjectOfType(typeof(UIPopupVehiclePart)) as UIPopupVehiclePart;
	}
	
	protected override void OnClick ()
	{
		StartCoroutine("Click");
	}
	
	IEnumerator Click()
	{
	    TutorialController.Instance.HideArrow();
		
		if(popupPart)
		{
			UISprite[] sprites = popupPart.GetComponentsInChildren<UISprite>();			
			if(sprites != null)
			{
				foreach(UISprite s in sprites)
				{
					s.color = Color.white;	
				}
			}
			UILabel[] labels = popupPart.GetComponentsInChildren<UILabel>();
			if(labels != null)
			{
				foreach(UILabel l in labels)
				{
					l.color = Color.white;	
				}
			}
		}

		
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.PieceCollected, MessengerMode.DONT_REQUIRE_LISTENER);		
		
		Messenger<VehicleType>.Broadcast("ShowPopupVehiclePart", vehicleType, MessengerMode.DONT_REQUIRE_LISTENER);

		yield return 0;
		
		VehiclePartController.Instance.CollectVehiclePart(vehicleType, 1, true);
		Hide(true);
		yield return new WaitForSeconds(4f);
		Messenger.Broadcast("CheckRewards", MessengerMode.DONT_REQUIRE_LISTENER);
		
		TutorialController.Instance.CompleteVehiclePartCollectionTutorial();
		
		// Yielding 3 waits a single frame, the same as yielding 0, before the object is destroyed.
		yield return 3;
		Destroy(gameObject);
	}
	

	void Hide(bool b)
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if(box != null)
		{
			box.enabled = !b;
		}
		
		MeshRenderer mesh = GetComponentInChildren<MeshRenderer>();
		if(mesh != null)
		{
			mesh.enabled = !b;
		}
	}
}
