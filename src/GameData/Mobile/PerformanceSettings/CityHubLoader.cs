/*
 * Listens for the "Preload" message between Awake and OnDestroy. On that message it applies a
 * quality tier, registers PreLoaderMobile's bundle list with SceneManager and loads City_Mobile.
 * The Low, Medium and High tiers map to quality levels 0, 2 and 4, and the upper two tiers add 2x
 * and 4x antialiasing.
 */
using UnityEngine;

public class CityHubLoader : MonoBehaviour {
	
	public enum DevicePerformance{
		Low,
		Medium,
		High
	}
	
	public GameObject spinningStud;
	private DevicePerformance _devicePerfomance;
	
	void Awake(){
		Messenger.AddListener("Preload", OnPreload);
	}
	
	void OnDestroy(){
		Messenger.RemoveListener("Preload", OnPreload);
	}
	
	void OnPreload(){
		ApplyQualitySettings();
		SceneManager.Instance.SetDependencies(PreLoaderMobile.DEPENDENCIES);
		SceneManager.Instance.LoadLevel("City_Mobile", string.Empty, true, false);
	}
	
	void ApplyQualitySettings(){
		switch(GetDevicePerformance()){
		case DevicePerformance.Low:
			QualitySettings.SetQualityLevel(0, true);
			break;

		case DevicePerformance.Medium:
			QualitySettings.SetQualityLevel(2, true);
			QualitySettings.antiAliasing = 2;
			break;
		case DevicePerformance.High:
			QualitySettings.SetQualityLevel(4, true);
			QualitySettings.antiAliasing = 4;
			break;
		}
	}
	
	/// <summary>
	/// This always reports Medium, so ApplyQualitySettings always picks level 2 with 2x
	/// antialiasing.
	/// </summary>
	public DevicePerformance GetDevicePerformance(){
		_devicePerfomance = DevicePerformance.Medium;
		return (DevicePerformance)_devicePerfomance; 
	}
	
}
