/*
 * Keeps the prefabs assigned in objs and spawns a randomly chosen one at the origin on request.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleFactory : MonoBehaviour
{
	public GameObject[] objs;
	private List<GameObject> prefabs = new List<GameObject> ();

	void Awake(){
		for (int i = 0; i < objs.Length; i++) {
			prefabs.Add (objs[i]);
		}
		objs = null;
	}

	public GameObject CreateObstacles ()
	{
		if(prefabs.Count == 0){
			return null;
		}
		// Shuffling and taking entry 0 picks a random prefab; an empty list yields null.
		prefabs.Shuffle();
		GameObject obj = Instantiate (prefabs[0], Vector3.zero, Quaternion.identity) as GameObject;
		return obj;
	}

}
