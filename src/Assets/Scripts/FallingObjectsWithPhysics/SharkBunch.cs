using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shark bunch.
/// </summary>
public class SharkBunch : MonoBehaviour 
{
	/// <summary>
	/// Shark prefab.
	/// </summary>
	public GameObject sharkPrefab;	
			
	/// <summary>
	/// Shark controll.
	/// </summary>
	public int numSharks = 3;	
			
	/// <summary>
	/// Range radius and speed.
	/// </summary>
	[MinMaxSlider(1f, 50f)]
	public Vector2 rangeRadius = new Vector2(3f, 5f);	
	
	/// <summary>
	/// The range speed.
	/// </summary>
	[MinMaxSlider(0f, 1f)]
	public Vector2 rangeSpeed = new Vector2(0.05f, 0.2f);	
	
	/// <summary>
	/// Distance between sharks.
	/// </summary>
	public float distanceBetweenSharks = 10f;		
	
	/// <summary>
	/// Gets or sets the m_sharks.
	/// </summary>
	/// <value>
	/// The m_sharks.
	/// </value>
	List<DeepSeaShark> m_sharks = new List<DeepSeaShark>();
	
	/// <summary>
	/// Gets or sets the m_time.
	/// </summary>
	/// <value>
	/// The m_time.
	/// </value>
	private float m_time;	

	/// <summary>
	/// The m_speed scale.
	/// </summary>
	private float m_speedScale = 5f;		
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance is in range.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is in range; otherwise, <c>false</c>.
	/// </value>
	private bool m_inRange;
	
	/// <summary>
	/// Gets or sets the slow down component.
	/// </summary>
	/// <value>
	/// The slow down component.
	/// </value>
	private SlowDownOnCollision m_slowDown;
	
	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake()
	{		
		m_slowDown = GetComponent<SlowDownOnCollision>();

		var _dist = 0f;
		// The integer Random.Range excludes its upper bound, so the default of 3 always gives 2
		// sharks.
		numSharks = Random.Range(2, numSharks);
		
		// Spawn Sharks
		for (var _i = 0; _i < numSharks; _i++)
		{
			var _shark = Instantiate(sharkPrefab) as GameObject;	
			// Parenting and zeroing the local transform must come before Init. Init places the
			// shark relative to its parent and measures its radius from the parent.
			_shark.transform.parent = transform;
			_shark.transform.localPosition = Vector3.zero;
			_shark.transform.localRotation = Quaternion.identity;
			
			var _sharkControll = _shark.GetComponent<DeepSeaShark>();
			_sharkControll.Init(Random.Range(rangeRadius.x, rangeRadius.y), 
				Random.Range(rangeSpeed.x, rangeSpeed.y), _dist);
			
			// Each shark orbits one step higher: 0, 10, 20 with the default spacing.
			_dist += distanceBetweenSharks;
			
			m_sharks.Add(_sharkControll);
		}
	}	
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name='other'>
	/// Other.
	/// </param>
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
        {
			// PLAY AUDIO SFX
            {
				// The shark sound plays only for prefabs whose name contains this text. Other
				// prefabs enter silently.
				if (sharkPrefab.name.Contains("DeepSeaShark_prefab"))
				    Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.Broadcast("Audio", TreasureHunterAudio.AudioTreasureHunter.Shark, null, MessengerMode.DONT_REQUIRE_LISTENER);					
			}
        }	
	}
}
