using UnityEngine;

/// <summary>
/// Blurs the city behind a popup: it receives "SetBlurEnabled", which the popups (UIMission, UIMissionReward, UIVehicles)
/// broadcast as they open and close, and switches the main camera's depth-of-field blur. The reward popups carry one
/// (RewardController adds it); the city may hold one on its main camera for the mission popup.
/// </summary>
public class EnableBlurMainCamera : MonoBehaviour
{
	void Awake()
	{
		Messenger<bool>.AddListener("SetBlurEnabled", SetBlurEnabled);
	}

	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("SetBlurEnabled", SetBlurEnabled);
	}

	void SetBlurEnabled(bool e)
	{
		DepthOfFieldScatter blur = Camera.main ? Camera.main.GetComponent<DepthOfFieldScatter>() : null;
		if (blur)
		{
			blur.enabled = e;
		}
	}
}
