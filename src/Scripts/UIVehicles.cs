/*
 * Shows one vehicle as a tilted 3D model with a parts label and a minigame icon, and blurs the
 * background while the popup exists. CreatePopUp builds the model through VehicleFactory, removes
 * its Trailer component, scales it to fit and parents it under target.
 */
using UnityEngine;

public class UIVehicles : MonoBehaviour
{
	public Transform target;
	public UILabel label;
	public UISprite sprite;

	private enum MinigamesIcon
	{
		policeChaseIcon = 0,
		firefightingIcon = 1,
		coastguardIcon = 2,
		airplaneIcon = 3,
		GVIcon = 4,
		arcticIcon = 5,
	};

	void Start ()
	{
		Messenger<bool>.Broadcast ("SetBlurEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnDestroy ()
	{
		Messenger<bool>.Broadcast ("SetBlurEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	public void CreatePopUp (int category, VehicleData vehicle)
	{
		GameObject vehicleInstance = SingletonBehaviour<VehicleFactory>.Instance.Create (vehicle.name, false);
		if (vehicleInstance) {
			Trailer trailer = vehicleInstance.GetComponentInChildren<Trailer>();
			if (trailer) { Destroy (trailer); }

			MeshRenderer[] meshFilters = vehicleInstance.GetComponentsInChildren<MeshRenderer> (); 
			// The box starts as a point at the world origin, so the fitted bounds always include
			// the origin. Renderers whose names contain shadow are skipped.
			Bounds bounds = new Bounds (Vector3.zero, Vector3.zero); 
			for (int i = 0; i < meshFilters.Length; i++) { 
				if (meshFilters [i].name.ToLower ().Contains ("shadow")) {
					continue;
				}
				bounds.Encapsulate (meshFilters [i].bounds); 
			} 
			target.transform.localScale = Vector3.one;
			// Fits the largest horizontal extent to 100 and the height to 75, then scales by 0.01.
			// Bounds of 4 x 2 x 8 give min(12.5, 37.5) * 0.01 = 0.125. A zero size gives infinity,
			// which is replaced by 0.1.
			float scale = Mathf.Min (100.0f / Mathf.Max (bounds.size.x, bounds.size.z), 75.0f / bounds.size.y) * 0.01f;
			if (float.IsInfinity (scale)) {
				scale = 0.1f;
			}

			vehicleInstance.transform.localScale = Vector3.one * scale;

			vehicleInstance.transform.parent = target;

			vehicleInstance.transform.forward *= -1.0f;
			vehicleInstance.transform.localPosition = Vector3.up * 0.1f;
			vehicleInstance.transform.localRotation = Quaternion.identity;
			// The 225 degree turn about world Y and the -30 degree tilt about world X give a
			// three-quarter view from above.
			vehicleInstance.transform.Rotate (new Vector3 (0.0f, 225.0f, 0.0f), Space.World);

			vehicleInstance.transform.Rotate (new Vector3 (-30.0f, 0.0f, 0.0f), Space.World);

			vehicleInstance.SetLayerRecursively (LayerMask.NameToLayer ("3D GUI Object"));
			vehicleInstance.SetActive (true);
		}


		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.text = vehicle.cost.ToString () + "/" + vehicle.cost.ToString () + " [part" + (category - 1).ToString() + "]";
		// Category 1 selects policeChaseIcon, and so on up to 6 for arcticIcon.
		sprite.spriteName = ((MinigamesIcon)(category - 1)).ToString ();
		sprite.MakePixelPerfect ();
	}
}
