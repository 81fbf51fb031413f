using UnityEngine;
using System.Collections.Generic;

// Written for the build: the places under it where the treasure hunter's chests may lie; Spawn puts the chests at a few of them, picked at random.
public class TreasureSpawnPoints : MonoBehaviour
{
	public GameObject treasurePrefab;
	public int numTreasures = 3;
	
	public Transform[] Spawn()
	{
		List<Transform> points = new List<Transform>();
		foreach(Transform point in transform)
		{
			points.Add(point);
		}
		points.Shuffle();
		
		Transform[] treasures = new Transform[Mathf.Min(numTreasures, points.Count)];
		for(int i = 0; i < treasures.Length; i++)
		{
			treasures[i] = (Instantiate(treasurePrefab, points[i].position, points[i].rotation) as GameObject).transform;
		}
		return treasures;
	}
}
