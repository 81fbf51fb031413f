/*
 * Awake drops to quality level 0 when the device model string contains a fixed model code, and
 * subscribes to "Preload". On Preload it forces the lowest quality settings, registers
 * DEPENDENCIES with SceneManager and loads City_Mobile.
 */
using UnityEngine;
using System;

public class PreLoaderMobile : MonoBehaviour {
	
	public static readonly string[] DEPENDENCIES = { "core.unity3d", "buildings.unity3d", "characters.unity3d", "trafficvehicles.unity3d", "garagevehicles.unity3d", "gamesvehicles.unity3d", "sharedvehicles.unity3d" };

	void Awake(){
		if( IsDeviceGalaxyTab3_10() ){
			QualitySettings.SetQualityLevel(0);
		}
		Messenger.AddListener("Preload", OnPreload);
	}
	
	bool IsDeviceGalaxyTab3_10(){
		return !(SystemInfo.deviceModel.IndexOf("GT-P5210") == -1);
	}
	
	void OnDestroy(){
		Messenger.RemoveListener("Preload", OnPreload);
	}
	
	void OnPreload(){
		QualitySettings.SetQualityLevel(0, true);
		Application.targetFrameRate = 30;
		// Vsync has to be off for targetFrameRate to take effect.
		QualitySettings.vSyncCount = 0;
		QualitySettings.antiAliasing = 0;
		QualitySettings.lodBias = 1f;
		SceneManager.Instance.SetDependencies(DEPENDENCIES);
		SceneManager.Instance.LoadLevel("City_Mobile", string.Empty, true, false);
	}
}
