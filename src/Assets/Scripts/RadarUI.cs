using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Radar user interface.
/// </summary>
public class RadarUI : MonoBehaviour 
{
	/// <summary>
	/// Radius detect.
	/// </summary>
	[Range(1,5000)]
	public float radius = 100f;	
	
	/// <summary>
	/// Target.
	/// </summary>
	Transform m_target;
	
	/// <summary>
	/// Treasure.
	/// </summary>
	List<Transform> m_treasures;
	
	/// <summary>
	/// Radar arrow.
	/// </summary>
	public Transform radarArrow;
	
	/// <summary>
	/// UI radius.
	/// </summary>
	float m_uiRadius;

	/// <summary>
	/// The m_ratio.
	/// </summary>
	float m_ratio;
	
	/// <summary>
	/// UI treasure.
	/// </summary>
	List<Transform> m_uiTreasures;
	
	/// <summary>
	/// Gets or sets the sound distance.
	/// </summary>
	/// <value>
	/// The sound distance.
	/// </value>
	[Range(10,1000)]
	public float soundDistance = 20f;	
	
	/// <summary>
	/// Gets or sets the sound delay.
	/// </summary>
	/// <value>
	/// The sound delay.
	/// </value>
	private float m_soundDelay = 2f;	
	
	/// <summary>
	/// Gets or sets the time to make sound.
	/// </summary>
	/// <value>
	/// The sound.
	/// </value>
	private float m_soundTime = 0f;
	
	/// <summary>
	/// The atlas.
	/// </summary>
	private UIAtlas m_atlas;
	
	/// <summary>
	/// Gets or sets a value indicating whether all treasures are added in list.
	/// </summary>
	/// <value>
	/// <c>true</c> if treasures are added in list; otherwise, <c>false</c>.
	/// </value>
	private bool m_treasuresDone = false;
	
	/// <summary>
	/// The alpha duration.
	/// </summary>
	public float alphaDuration = 2f;
	
	#region MonoBehaviour functions
	
	/// <summary>
	/// Sets up references
	/// </summary>
	void Awake()
	{
		// radarArrow must carry a UISprite. The markers use its atlas.
		m_atlas = radarArrow.GetComponent<UISprite>().atlas;
		
		// We calculate the UI radius
		m_uiRadius = transform.Find("bg").GetComponent<UISprite>().width / 2f;		
		m_ratio = radius / m_uiRadius;

		// Create a list with the UI treasures
		m_uiTreasures = new List<Transform>();
		
		// Get the player
		m_target = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	#endregion
	#region External access
	
	/// <summary>
	/// Updates the treasures.
	/// </summary>
	/// <param name='treasure'>
	/// Treausre.
	/// </param>
	public void UpdateTreasures(Transform treasure)
	{
		// InitTreasures must run first. The two lists stay index-aligned, with marker i belonging
		// to treasure i, so both lose the same index.
		var _id = m_treasures.IndexOf(treasure);
		
		// Check to see if we really have that treasure
		if (_id >= 0)
		{
			// We remove it from our lists
			m_treasures.RemoveAt(_id);
			Destroy(m_uiTreasures[_id].gameObject);
			m_uiTreasures.RemoveAt(_id);
		}
	}	
	
	/// <summary>
	/// Inits the treasures.
	/// </summary>
	/// <param name='treasures'>
	/// Treasures.
	/// </param>
	public void InitTreasures(Transform[] treasures)
	{		
		// Copies the array, so removals never touch the caller's array.
		m_treasures = new List<Transform>(treasures);		
		
		// Spawn Markers
		for (var _i = 0; _i < m_treasures.Count; _i++)
		{
            var _go = new GameObject("marker_" + _i);
			_go.SetLayerRecursively(LayerMask.NameToLayer("GUI"));			
			_go.AddComponent<UISprite>();
			_go.GetComponent<UISprite>().atlas = m_atlas;
            _go.GetComponent<UISprite>().spriteName = "radar_point";
			_go.GetComponent<UISprite>().depth = 10;
			_go.transform.parent = transform;
            _go.transform.localPosition = Vector3.zero;
			_go.GetComponent<UISprite>().MakePixelPerfect();
			
			m_uiTreasures.Add(_go.transform);

		}
		
		PandoraDebug.LogInfo("Find Treasures DONE!", "MINIGAME");
		
		m_treasuresDone = true;
	}
	
	#endregion
	#region Loops
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{								
		// Alpha runs 0 to 1 to 0 over twice alphaDuration. A zero duration gives full alpha
		// instead of dividing by zero.
		var _alpha = alphaDuration == 0 ? 1 : Mathf.PingPong(Time.time, alphaDuration) / alphaDuration;
		
		if (m_treasuresDone)
		{	
			// First we rotate our marker
			radarArrow.transform.Rotate(Vector3.forward, -1);
			// UI units per world unit. With radius 100 and a 200-wide background, the ratio is 1.
			// It is recomputed each frame so radius edits apply.
			m_ratio = m_uiRadius / radius;
			
			var _min = float.MaxValue;
			var _treasurePos = Vector3.zero;
						
			for (var _i = 0; _i < m_treasures.Count; _i++)
			{
				_treasurePos = m_treasures[_i].position;
				// Height is ignored. Only the horizontal distance counts.
				_treasurePos.y = m_target.position.y;
				
				// Next we get the distance between the player and the treasure
				var _distance = Vector3.Distance(_treasurePos, m_target.position);

				Vector3 _dir;
				
				if(_distance <= radius)
				{
					_dir = m_target.InverseTransformPoint(_treasurePos) * m_ratio;
					
					m_uiTreasures[_i].GetComponent<UISprite>().color = Color.white;
                    m_uiTreasures[_i].GetComponent<UISprite>().alpha = _alpha;
				}
				else
				{					
					// Now we make relative position to our treasure in the radar
					Vector3 _objectRelativePosition = Vector3.Lerp(m_target.position, _treasurePos, radius / _distance);
					
					// Now we move it's point into our radar scale, we get the directive 
					_dir = m_target.InverseTransformPoint(_objectRelativePosition) * m_ratio;
					
					// Fixed colors
					m_uiTreasures[_i].GetComponent<UISprite>().color = Color.gray;
                    m_uiTreasures[_i].GetComponent<UISprite>().alpha = _alpha;
				}
			
				// Move it into X and Y
				m_uiTreasures[_i].localPosition = new Vector3(_dir.x, _dir.z, 0);	

				// Calculate the distance
				_min = Mathf.Min(_distance, _min);
			}
			
			// Calc delay for sound
			m_soundDelay = Mathf.Clamp((_min / soundDistance), 0.5f, 5f);
			
			// Make sound
			m_soundTime += Time.deltaTime;
			
			// The delay is the nearest distance divided by soundDistance, clamped to 0.5–5 s. For
			// example, 40/20 gives 2 s. With no treasures left, _min stays at MaxValue, so the
			// delay is 5 s.
			if (m_soundTime >= m_soundDelay)
			{
				Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.Broadcast("Audio", TreasureHunterAudio.AudioTreasureHunter.Sonar, null, MessengerMode.DONT_REQUIRE_LISTENER);				
				m_soundTime = 0f;
			}
		}
	}
			
	#endregion
}
