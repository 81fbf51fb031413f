using UnityEngine;

/// <summary>
/// The garage showroom: when a vehicle is selected it builds it once on each platform of the turntable
/// (GarageCirclePlatform's targets), the plain vehicle first and then each customization, whose decals are
/// offset by DecalController; GarageCirclePlatform reads them back through GetCurrentVehicles. It opens on the
/// vehicle User.garage names (its category's default, Police for none), and a new category shows that category's default vehicle, as UIGarage does.
/// </summary>
public class Garage : MonoBehaviour
{
	public GarageCirclePlatform platform;

	private GameObject[] m_vehicles = new GameObject[0];

	void Awake()
	{
		if (platform == null)
		{
			platform = FindObjectOfType(typeof(GarageCirclePlatform)) as GarageCirclePlatform;
		}
		Messenger<VehicleType>.AddListener("SelectCategory", OnSelectCategory);
		Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);
	}

	void Start()
	{
		GarageLoad garage = SingletonBehaviour<User>.Instance.garage;
		string vehicle = garage.vehicle;
		if (string.IsNullOrEmpty(vehicle))
		{
			vehicle = SingletonBehaviour<VehiclePartController>.Instance.GetDefaultVehicleForCategory((VehicleType)Mathf.Max((int)garage.category, 1));
		}
		OnSelectVehicle(vehicle);
	}

	void OnSelectCategory(VehicleType type)
	{
		OnSelectVehicle(SingletonBehaviour<VehiclePartController>.Instance.GetDefaultVehicleForCategory(type));
	}

	void OnSelectVehicle(string vehicle)
	{
		for (int i = 0; i < m_vehicles.Length; i++)
		{
			if (m_vehicles[i])
			{
				Destroy(m_vehicles[i]);
			}
		}
		if (platform == null || string.IsNullOrEmpty(vehicle))
		{
			m_vehicles = new GameObject[0];
			return;
		}
		m_vehicles = new GameObject[platform.targets.Length];
		for (int i = 0; i < platform.targets.Length; i++)
		{
			GameObject obj = SingletonBehaviour<VehicleFactory>.Instance.Create(vehicle, false);
			if (obj == null)
			{
				continue;
			}
			obj.transform.parent = platform.targets[i];
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			DecalController[] decals = obj.GetComponentsInChildren<DecalController>();
			for (int d = 0; d < decals.Length; d++)
			{
				decals[d].OffsetUV(i);
			}
			m_vehicles[i] = obj;
		}
	}

	public GameObject[] GetCurrentVehicles()
	{
		return m_vehicles;
	}

	void OnDestroy()
	{
		Messenger<VehicleType>.RemoveListener("SelectCategory", OnSelectCategory);
		Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
	}
}
