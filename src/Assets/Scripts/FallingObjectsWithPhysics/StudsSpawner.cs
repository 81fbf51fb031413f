using UnityEngine;
using System.Collections;

/// <summary>
/// Studs spawner.
/// </summary>
public class StudsSpawner : MonoBehaviour 
{
	/// <summary>
	/// Stud prefab.
	/// </summary>
	public GameObject studPrefab;
	
	/// <summary>
	/// Gets or sets the number of studs.
	/// </summary>
	/// <value>
	/// The number of studs.
	/// </value>
	private int m_numStuds = 10;
				
	/// <summary>
	/// Things of the <see cref="StudsSpawner"/> object.
	/// </summary>
	void Awake()
	{
		var _minigame = FindObjectOfType(typeof(TreasureHunterMinigameController)) as TreasureHunterMinigameController;	
		
		// Keeps the default of 10 studs when no minigame controller is in the scene.
		if(_minigame)			
			m_numStuds = _minigame.numStudsTreasureReward;		
	}
	
	/// <summary>
	/// Dispatchs the suds.
	/// </summary>
	public void DispatchSuds()
	{
		StartCoroutine("SetStuds");
	}
	
	/// <summary>
	/// Sets the studs.
	/// </summary>
	/// <returns>
	/// The studs.
	/// </returns>
	private IEnumerator SetStuds()
	{
		for (var _i = 0; _i < m_numStuds; _i++)
		{			
			var _stud = Instantiate(studPrefab) as GameObject;
			// Later studs get shorter delays. With 10 studs the first waits 2.5 s and the last
			// 2.05 s, which offsets their later spawn.
			_stud.GetComponent<AutoCollect>().delay = 2f + (m_numStuds - _i) / 20f;
			_stud.transform.parent = transform;
			_stud.transform.localPosition = Vector3.zero;
			_stud.transform.localRotation = Quaternion.identity;
			
			// Throws each stud forward within ±30° of yaw, at 200–300 force, plus 200–300 upward.
			// The prefab needs a Rigidbody and an AutoCollect.
			_stud.rigidbody.AddForce(Quaternion.AngleAxis(Random.Range(30f, -30f), Vector3.up) * 
				transform.forward * UnityEngine.Random.Range(200f, 300f) + Vector3.up * UnityEngine.Random.Range(200f, 300f));
			
			// Spawns one stud per frame.
			yield return 0;
		}
	}
}
