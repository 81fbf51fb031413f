/*
 * Holds an array of prefabs assigned in the Unity inspector.
 */
using UnityEngine;

public class BuildingCategoryReference : MonoBehaviour {
	public GameObject[] prefabs;
}
