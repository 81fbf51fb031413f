/*
 * Shows a sliding progress popup whenever a ShowPopupVehiclePart message arrives; VehiclePart
 * sends one on each pickup. The listener lives from Awake to OnDestroy. Each message starts a
 * coroutine that sets the label, slides target in, holds it for displayDelay seconds, slides it
 * out, then broadcasts CheckRewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopupVehiclePart : MonoBehaviour {

	public float delayAnimation = 1f;
	
	public float displayDelay = 3;

	public Transform target;
	
	private UILabel m_label;
	
	private float m_time;

	private VehicleCategory[] m_vehicleCategories;

	private VehicleType m_vehicleType;

	void Awake ()
	{
		Messenger<VehicleType>.AddListener("ShowPopupVehiclePart", OnShowPopupVehiclePart);
		m_label = GetComponentInChildren<UILabel>();
	}

	void Start ()
	{
		m_vehicleCategories = SingletonBehaviour<VehiclePartController>.Instance.GetVehicleCategories ();
	}

	void OnDestroy ()
	{
		Messenger<VehicleType>.RemoveListener("ShowPopupVehiclePart", OnShowPopupVehiclePart);
	}

	void OnShowPopupVehiclePart (VehicleType type)
	{
		m_vehicleType = type;
		StartCoroutine (ShowPopup ());
	}

	IEnumerator ShowPopup ()
	{
		if (SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Completed ||
			SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.ShowVehicleUnlocked) {
			// VehiclePart broadcasts before it collects the part, so one is added to the stored
			// count shown here.
			if (m_label && (int)m_vehicleType < m_vehicleCategories.Length) {
				m_label.text = (m_vehicleCategories [(int)m_vehicleType].count + 1).ToString () + 
					"/" + 
						m_vehicleCategories [(int)m_vehicleType].GetCurrent().cost.ToString() +
							"[part" + 
								((int)m_vehicleType - 1).ToString () + "]";
			}
		} else {
			// Before the tutorial reaches these stages, the tutorial vehicle's part count is shown
			// as both numerator and denominator.
			int vehicleCount = SingletonBehaviour<VehiclePartController>.Instance.GetVehicleParts(SingletonBehaviour<TutorialController>.Instance.unlockVehicle);
			m_label.text = vehicleCount.ToString () + 
				"/" + 
					vehicleCount.ToString () +
						"[part" + 
							((int)m_vehicleType - 1).ToString () + "]";
		}
		m_time = 0f;
		while (m_time < delayAnimation) {
			m_time += Time.deltaTime;
			// Lerp clamps t at 1, so with the default delayAnimation of 1 the last frame lands
			// exactly on the local origin.
			target.localPosition = Vector3.Lerp (target.localPosition, Vector3.zero, m_time);
			yield return 0;
		}

		yield return new WaitForSeconds (displayDelay);

		m_time = 0f;
		while (m_time < delayAnimation) {
			m_time += Time.deltaTime;
			// Slides out to x = -270 in target's parent space.
			target.localPosition = Vector3.Lerp (target.localPosition, Vector3.right * -270f, m_time);
			yield return 0;
		}

		Messenger.Broadcast ("CheckRewards", MessengerMode.DONT_REQUIRE_LISTENER);

	}
}
