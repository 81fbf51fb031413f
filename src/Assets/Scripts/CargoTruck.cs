/*
 * Listens for LoadedCargo and UnloadedCargo broadcasts and, when the broadcast lot's id matches
 * the truck's child CargoLot, tells its SwitchCargo the job is completed.
 */
using UnityEngine;

public class CargoTruck : MonoBehaviour
{
	/// <summary>
	/// Set from outside; nothing here assigns it.
	/// </summary>
	[HideInInspector]
	public SwitchCargo switchCargo;

	CargoLot m_lot;

	void Awake()
	{
		Messenger<CargoLot>.AddListener("LoadedCargo", OnLoad);
		Messenger<CargoLot>.AddListener("UnloadedCargo", OnUnload);

		m_lot = GetComponentInChildren<CargoLot>() as CargoLot;
	}

	void OnDestroy()
	{
		Messenger<CargoLot>.RemoveListener("LoadedCargo", OnLoad);
		Messenger<CargoLot>.RemoveListener("UnloadedCargo", OnUnload);
	}

	void OnLoad(CargoLot cargoLot)
	{
		if (m_lot.id == cargoLot.id)
		{
			switchCargo.Completed();
		}
	}

	void OnUnload(CargoLot cargoLot)
	{
		if (m_lot.id == cargoLot.id)
		{
			switchCargo.Completed();
		}
	}
}
