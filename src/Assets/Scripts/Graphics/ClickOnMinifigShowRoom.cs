/*
 * On click, spawns prefab at the world origin and, if destroy is set, destroys the parent object.
 */
using UnityEngine;

public class ClickOnMinifigShowRoom : MonoBehaviour {
	
	public GameObject prefab;
	public GameObject parent;
	public bool destroy;
	
	void OnClick()
	{
		Instantiate(prefab,Vector3.zero, Quaternion.identity);
		
		if(destroy)
		{
			Destroy(parent);
		}
	}
}
