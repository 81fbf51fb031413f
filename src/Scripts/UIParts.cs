/*
 * Rebuilds a text summary every frame. For each VehicleType it shows either completion or the
 * current vehicle's name and part count over its cost. Category i is paired with the VehicleType
 * whose value is i.
 */
using UnityEngine;
using System;

public class UIParts : MonoBehaviour {

	UILabel label;

	string text;

	void Awake()
	{
		label = gameObject.GetComponentInChildren<UILabel> ();
	}

	void Update()
	{
		text = "VehicleParts\n\n";

		for(int i=0; i < Enum.GetValues(typeof(VehicleType)).Length; i++) 
		{
			VehicleCategory category = SingletonBehaviour<VehiclePartController>.Instance.GetVehicleCategories()[i];
			if (category.IsCompleted())
			{
				text += ((VehicleType)i).ToString() + " Completed!\n";
			}
			else
			{
				text += 
					((VehicleType)i).ToString() +  " (" + 
						category.GetCurrentName() + "" +
					") : " +
					(category.count) + "/" +
					category.GetCurrentCost().ToString() + "\n";			
			}
		}

		label.text = text; 
	}
}
