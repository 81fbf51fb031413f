/*
 * Holds one category's ordered vehicles and promotions, read from XML, and tracks part progress
 * toward the vehicle named by current. Load builds the categories from a text asset. CopyFrom then
 * merges saved state by name and repairs current and count. AddParts spends accumulated parts in
 * list order and unlocks each vehicle whose cost is covered.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class VehicleCategory
{
	/// <summary>
	/// XmlSerializer runs this constructor before applying elements, so a category without
	/// AllowCityPart keeps true.
	/// </summary>
	public VehicleCategory ()
	{
		allowCityPart = true;
	}

	[XmlAttribute("name")]
	public string name { get; set; }

	[XmlElement("AllowCityPart")]
	public bool allowCityPart { get; set; }

	[XmlElement("Count")]
	public int count { get; set; }

	[XmlArray("Vehicles"), XmlArrayItem("Vehicle", typeof(VehicleData))]
	public List<VehicleData> vehicles { get; set; }

	[XmlArray("Promotions"), XmlArrayItem("Vehicle", typeof(VehicleData))]
	public List<VehicleData> promotions { get; set; }

	/// <summary>
	/// Unlocked promotions are inserted just before the first locked vehicle, or appended if every
	/// vehicle is unlocked; locked promotions are left out. For example, vehicles A (unlocked), B,
	/// C and promotions P (unlocked), Q give A, P, B, C.
	/// </summary>
	public List<VehicleData> GetCombinedVehicleList () {
		List<VehicleData> list = new List<VehicleData>();
		bool added = false;
		for (int i = 0; i < vehicles.Count; i ++) {
			if (!added && !vehicles[i].unlocked) {
				for (int j = 0; j < promotions.Count; j++) {
					if (promotions[j].unlocked) {
						list.Add (promotions[j]);
					}
				}
				added = true;
			}
			list.Add(vehicles[i]);
		}
		if (!added) {
			for (int i = 0; i < promotions.Count; i++) {
				if (promotions[i].unlocked) {
					list.Add (promotions[i]);
				}
			}
		}
		return list;
	}

	public int GetUnlockedPromotionsCount () {
		int count = 0;
		for (int i = 0; i < promotions.Count; i++) {
			if (promotions[i].unlocked) {
				count++;
			}
		}
		return count;
	}

	[XmlElement("Current")]
	public string current { get; set; }

	/// <summary>
	/// Returns null for a null asset; otherwise returns the Category elements under a Vehicles
	/// root, in document order.
	/// </summary>
	public static VehicleCategory[] Load (TextAsset asset)
	{
		if (null != asset) {
			using(StreamReader stream = new StreamReader(new MemoryStream(asset.bytes))) {
				var xmlRoot = new XmlRootAttribute();
				xmlRoot.ElementName = "Vehicles";
				xmlRoot.IsNullable = true;
				XmlSerializer serializer = new XmlSerializer (typeof(VehicleCategories), xmlRoot);
				VehicleCategories ret = (VehicleCategories)serializer.Deserialize(stream);
				return ret.vehicleCategories;
			}
		}
		return null;
	}

	/// <summary>
	/// Merges saved state from other. Vehicles and promotions are matched by name and their flags
	/// ORed, so nothing gets relocked. Duplicate names in other make Dictionary.Add throw. With a
	/// null other, only the repair of current and count below runs.
	/// </summary>
	public void CopyFrom (VehicleCategory other)
	{
		if (other != null) {
			Dictionary<string, int> vehiclesStore = new Dictionary<string, int>();
			for (int i = 0; i < other.vehicles.Count; i++) {
				vehiclesStore.Add(other.vehicles[i].name, i);
			}

			for (int i = 0; i < vehicles.Count; i++) {
				if (vehiclesStore.ContainsKey(vehicles[i].name)) {
					vehicles[i].CopyFrom(other.vehicles[vehiclesStore[vehicles[i].name]]);
				}
			}

			vehiclesStore.Clear();

			for (int i = 0; i < other.promotions.Count; i++) {
				vehiclesStore.Add(other.promotions[i].name, i);
			}

			for (int i = 0; i < promotions.Count; i++) {
				if (vehiclesStore.ContainsKey(promotions[i].name)) {
					promotions[i].CopyFrom(other.promotions[vehiclesStore[promotions[i].name]]);
				}
			}

			allowCityPart = other.allowCityPart;
			current = other.current;
			count = other.count;
		}

		// An empty current is pointed at the first locked vehicle. A current that is unknown or
		// already unlocked moves on to the next locked vehicle, or is cleared with count 0 when
		// none is left. Count is then clamped below the cost: cost 5 and a saved count of 7 give
		// 4.
		if (string.IsNullOrEmpty (current)) 
		{
			VehicleData newCurrent = GetNextUnlockableVehicle ();
			if (newCurrent != null) 
			{
				current = newCurrent.name;
			}
		} 
		else 
		{
			VehicleData currentData = VehicleFromName (current);
			if (currentData == null || currentData.unlocked) 
			{
				currentData = GetNextUnlockableVehicle();
				if (currentData == null) 
				{
					current = string.Empty;
					count = 0;
				}
				else 
				{
					current = currentData.name;
					count = Mathf.Clamp(count, 0, currentData.cost - 1);
				}
			}
			if (currentData != null)
			{
				count = Mathf.Clamp (count, 0, currentData.cost - 1);
			}
			else 
			{
				count = 0;
			}
		}
	}

	public bool IsCompleted ()
	{
		return (null == GetNextUnlockableVehicle ());
	}

	public string GetCurrentName ()
	{
		return current;
	}

	public int GetCurrentCost ()
	{
		VehicleData data = VehicleFromName(current);
		if (data == null) {
			return 0;
		}
		return data.cost;
	}

	public VehicleData GetCurrent ()
	{
		VehicleData data = VehicleFromName (current);
		if (data == null) {
			return null;
		}
		return data;
	}
    
	public void AddParts (int amt, bool cityPart = false)
	{
		if (IsCompleted ()) {
			return;
		}
		// Parts count only in the VehiclePartCollection and Completed tutorial stages; in other
		// stages they are dropped.
		if (SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.VehiclePartCollection ||
			SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Completed) {
			count += amt;
			// During the tutorial, the tutorial's vehicle is unlocked directly and the added parts
			// are kept, not spent.
			if (SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.VehiclePartCollection) {
				VehicleData vehicle = VehicleFromName(SingletonBehaviour<TutorialController>.Instance.unlockVehicle);
				vehicle.unlocked = true;
				vehicle.reward = true;
				return;
			}

			// Each pass spends one vehicle's cost and carries the rest over. With count 3, amt 10
			// and costs 5, 6, 8: 13 unlocks the first (8 left), then the second (2 left), then
			// stops at the third with count 2.
			for(;;) {
				VehicleData data = null;
				if (string.IsNullOrEmpty (current)) {
					data = GetNextUnlockableVehicle ();
					if (data == null) {
						return;
					}
					current = data.name;
				} else {
					data = VehicleFromName (current);
					if (data == null) {
						return;
					}
				}

				// A city part clears allowCityPart until the next unlock sets it back.
				if (cityPart) {
					allowCityPart = false;
				}
				if (count >= data.cost) {
					count -= data.cost;
					data.unlocked = true;
					data.reward = true;
					allowCityPart = true;
					cityPart = false;
					// Clearing current makes the next pass pick the next locked vehicle, or return
					// when none is left.
					current = string.Empty;
					// analytics
					Dictionary<string, string> record = new Dictionary<string, string>();
					record["category"] = "Vehicle";
					record["action"] = "Unlocked";
					record["label"] = data.name;
					SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(record);

					if (GameController.IsLite()) {
						SingletonBehaviour<LiteVersionController>.Instance.SetUnlockedVehicle(data.name);
					}
				} else {
					return;
				}
			}
		}
	}

	/// <summary>
	/// Returns the first locked vehicle in list order, or null when all are unlocked or the list is
	/// null.
	/// </summary>
	private VehicleData GetNextUnlockableVehicle ()
	{
		if (null == vehicles) {
			return null;
		}
		foreach (VehicleData data in vehicles) {
			if (!data.unlocked) {
				return data;
			}
		}
		return null;
	}

	public string GetNextUnlockableVehicleName ()
	{
		if (null == vehicles) {
			return null;
		}
		foreach (VehicleData data in vehicles) {
			if (!data.unlocked) {
				return data.name;
			}
		}
		return null;
	}

	private VehicleData GetPreviousUnlockedVehicle ()
	{
		if (null == vehicles) {
			return null;
		}
		
		for (int i = 0; i < vehicles.Count; i++) 
		{
			if (vehicles[i].unlocked == false && vehicles.Count > i - 1) 
			{
				return vehicles[i-1];
			}
		}
		return null;
	}

	/// <summary>
	/// Linear search that returns the first vehicle with exactly this name.
	/// </summary>
	private VehicleData VehicleFromName (string s)
	{
		if (string.IsNullOrEmpty (s)) {
			return null;
		}
		
		if (null == vehicles) {
			return null;
		}
		
		for (int i = 0; i < vehicles.Count; i++) {
			if (s == vehicles [i].name) {
				return vehicles [i];
			}
		}
		return null;
	}
}
