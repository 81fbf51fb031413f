/*
 * Adds a fixed "Collection" score to the scene's Scoring each time this object is collected.
 */
using UnityEngine;

public class CollectionScore : MonoBehaviour
{
	Scoring scoring;
	public int value = 0;
	
	void Awake()
	{
		scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
	}
	
	void OnCollected(Collector collector)
	{
		if(scoring)
			scoring.AddScore("Collection",value);
	}
}
