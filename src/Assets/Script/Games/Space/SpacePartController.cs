/*
 * Counts collected parts. It listens for "SpacePartCollected" and, only while Collectable is set,
 * increments the count and adds score. Once the count reaches numParts it turns collection off and
 * broadcasts "SpacePartAllCollected". Dispatch asks the parts spawner for numParts parts.
 */
using UnityEngine;

public class SpacePartController : MonoBehaviour {
	
	public int numParts = 5;
	
	public int Parts
	{
		get{return m_partCollected;}
	}
	
	public bool Collectable
	{
		get{return m_collectable;}
		set{m_collectable = value;}
	}
	
	public int score = 100;
	
	private SpacePartsSpawner m_spawner;
	private int m_partCollected;
	
	private bool m_collectable;
	private Scoring m_scoring;
	
	void Awake()
	{
		Messenger.AddListener("SpacePartCollected", OnCollect);	
		
		m_spawner = FindObjectOfType(typeof(SpacePartsSpawner)) as SpacePartsSpawner;
		m_scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("SpacePartCollected", OnCollect);	
	}
	
	
	public void Dispatch()
	{
		m_spawner.Dispatch(numParts);
	}
	
	private void OnCollect()
	{
		if(m_collectable){
			m_partCollected++;
			m_scoring.AddScore("SpacePart", score);
		}
		
		// This check runs on every message, even while collection is off.
		if(m_partCollected >= numParts){
			m_collectable = false;
			Messenger.Broadcast("SpacePartAllCollected", MessengerMode.DONT_REQUIRE_LISTENER);	
		}
	}
	
	
	
	
}
