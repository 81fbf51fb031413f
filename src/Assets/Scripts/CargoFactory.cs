/*
 * Singleton that sorts cargo prefabs into one list per CargoType value when it wakes, then
 * instantiates a random prefab from a type's list on request. It also hands out lot colors and
 * plane materials by index, falling back to white or null when the index is past the end.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorrorio.Core;

public class CargoFactory : SingletonBehaviour<CargoFactory>
{
    private List<List<GameObject>> m_cargo = new List<List<GameObject>>();
	public Material[]      planeMaterials;
	public Color[]         colors;
	
    public GameObject      prefabLot;
    public GameObject[]    prefabs;


	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();

		// create list per type
		for (int i = 0; i < System.Enum.GetValues(typeof(CargoType)).Length; ++i)
		{
			m_cargo.Add(new List<GameObject>());
		}

		for (int i = 0; i < prefabs.Length; ++i)
		{
			CargoType type = prefabs[i].GetComponent<CargoTemplate>().type;
			foreach (CargoType t in System.Enum.GetValues(typeof(CargoType)))
			{
				// A prefab joins every list whose enum value IsSet reports against its template
				// type, so one prefab can sit under several types; a ToIndex of -1 adds it
				// nowhere.
				if ((t).IsSet<CargoType>(type))
				{
					int index = t.ToIndex();
					if (index != -1)
					{
						m_cargo[index].Add(prefabs[i] as GameObject);
					}
				}
			}
		}

		// no need for prefabs anymore
		prefabs = null;
	}


	public GameObject CreateRandomCargo(CargoType type)
	{
		int index = type.ToIndex();

		if (m_cargo[index].Count > 0)
		{
			// Shuffling in place and then taking element 0 picks a random prefab, and the list
			// keeps its new order for the next call.
			m_cargo[index].Shuffle();

			GameObject obj = Instantiate(m_cargo[index][0], Vector3.zero, Quaternion.identity) as GameObject;

			return obj;
		}

		return null;
	}


    public GameObject CreateLot()
    {
		return Instantiate(prefabLot, Vector3.zero, Quaternion.identity) as GameObject;
    }

	public Material GetPlaneMaterial(int index)
	{
		if (planeMaterials.Length > 0 && index < planeMaterials.Length)
		{
			return planeMaterials[index];
		}

		return null;
	}

	public Color GetColor(int index)
	{
		if (colors.Length > 0 && index < colors.Length)
		{
			return colors[index];
		}

		return Color.white;
	}
}
