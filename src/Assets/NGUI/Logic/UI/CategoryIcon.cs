using UnityEngine;

/// <summary>
/// A vehicle category button of the garage menu (UIGarage sets vehicleType when it builds the menu): when its toggle
/// turns on it broadcasts "SelectCategory", as VehicleIcon does "SelectVehicle" for a vehicle.
/// </summary>
public class CategoryIcon : MonoBehaviour
{
	public VehicleType vehicleType;

	public void CategorySelected()
	{
		if (UIToggle.current.value) {
			Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger<VehicleType>.Broadcast("SelectCategory", vehicleType, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
