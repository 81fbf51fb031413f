using UnityEngine;
using System.Collections;

/// <summary>
/// The garage step of the city tutorial: it opens the category of the vehicle the tutorial unlocks, leaves only
/// that vehicle to pick and points at it; once it is picked, it tells TutorialController and points at the button
/// back to the city.
/// </summary>
public class VehicleShowroomTutorial : MonoBehaviour
{
	private string m_vehicle;
	private UIGarage m_garage;
	private bool m_selected = false;
	
	IEnumerator Start()
	{
		if (TutorialController.Instance.stage != TutorialStage.VehicleShowroom) {
			Destroy(this);
			yield break;
		}
		
		m_vehicle = TutorialController.Instance.unlockVehicle;
		VehicleType category = SingletonBehaviour<VehiclePartController>.Instance.GetTypeForVehicle(m_vehicle);
		User.Instance.garage.category = category;
		User.Instance.garage.vehicle = m_vehicle;
		
		Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);
		
		yield return 0; // let the garage build its menus
		
		m_garage = FindObjectOfType(typeof(UIGarage)) as UIGarage;
		if (m_garage) {
			Messenger<VehicleType>.Broadcast("SelectCategory", category, MessengerMode.DONT_REQUIRE_LISTENER);
			m_garage.LockedAllCategoryIcons();
			m_garage.SetCategorySolo((int)category);
			m_garage.SetSolo(m_vehicle);
			TutorialController.Instance.SetArrow(m_garage.gridVehicules.transform, new Vector3(0, 60, 0), false);
		}
		
		while (!m_selected)
			yield return 0;
		
		TutorialController.Instance.HideArrow();
		TutorialController.Instance.CompleteVehicleShowroomTutorial();
		
		LoadLevelOnClick cityButton = FindObjectOfType(typeof(LoadLevelOnClick)) as LoadLevelOnClick;
		if (cityButton)
			TutorialController.Instance.SetArrow(cityButton.transform, Vector3.up * 45, false);
		Destroy(this);
	}
	
	void OnSelectVehicle(string vehicle)
	{
		if (vehicle == m_vehicle)
			m_selected = true;
	}
	
	void OnDestroy()
	{
		Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
	}
}
