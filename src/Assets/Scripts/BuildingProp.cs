/*
 * Holds a single building group value on a scene object.
 */
using UnityEngine;

public class BuildingProp : MonoBehaviour
{
	public BuildingGroup buildingGroup;
}
