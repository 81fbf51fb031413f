/*
 * On Awake, builds a name-to-material lookup from the inspector array, skipping null slots and
 * keeping the first material for a repeated name, then clears the array. LandmarkVisual reads this
 * lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandmarkMaterials : MonoBehaviour
{
	public Material[] materials = null;
	public Dictionary<string, Material> mats = new Dictionary<string, Material>();
	
	void Awake()
	{
		Initialize();
	}
	
	void Initialize()
	{
		for (int i = 0; i < materials.Length; ++i)
		{
			if(materials[i] != null)
			{
				if(!mats.ContainsKey(materials[i].name))
				{
					mats.Add(materials[i].name, materials[i]);
				}
			}
		}
		
		materials = null;
	}
}
