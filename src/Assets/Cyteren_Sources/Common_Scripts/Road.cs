/*
 * Opens or closes the traffic and pedestrian connection points on each of a road piece's four
 * sides by switching named child joint objects on or off. Awake passes this road's decoration
 * layer down to its child decoration containers, and Start applies the inspector side flags to the
 * joints. After that, SetTrafficEnabled and SetPedestriansEnabled change per-side counters and
 * recompute the side flags from them. Each joint update then runs again, and SetLocked can freeze
 * these calls. The joint objects are found once, by name, under "Traffic Joints" and "Pedestrian
 * Joints" children and then kept in a cache.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
	public Vehicle.Type type = Vehicle.Type.Vehicle;
	public TrackDecorationLayer layer;
	
	public bool traffic_Top = true;
	public bool traffic_Bottom = true;
	public bool traffic_Right = true;
	public bool traffic_Left = true;
	
	public bool pedestrians_Top = true;
	public bool pedestrians_Bottom = true;
	public bool pedestrians_Right = true;
	public bool pedestrians_Left = true;
	
	
	/// <summary>
	/// Net number of enabling calls a side needs before it opens; the per-side counters are clamped
	/// to this value.
	/// </summary>
	public int requiredEnables = 1;
	
	bool m_locked = false;
	/// <summary>
	/// Indices 0-3 hold traffic top, bottom, left and right, and 4-7 hold pedestrians in the same
	/// order. They start at zero, so after the first Set call the flags depend only on calls made,
	/// not on inspector values.
	/// </summary>
	int[] m_nbEnabled = new int[8];
	
	/// <summary>
	/// Stays null while the container child is missing, so the lookup is tried again on the next
	/// update.
	/// </summary>
	GameObject[] m_trafficJointObj;
	GameObject[] m_pedestrianJointObj;
	
	void Awake()
	{
		TrackDecorationContainer[] decorations = GetComponentsInChildren<TrackDecorationContainer>();
		if(decorations.Length>0)
			for(int i=0;i<decorations.Length;i++)
				decorations[i].layer = layer;
	}
	
	// Use this for initialization
	void Start ()
	{
		UpdateTrafficJoints();
		UpdatePedestrianJoints();
	}
	
	public void SetLocked(bool locked)
	{
		m_locked = locked;
	}
	
	/// <summary>
	/// The left and right arguments default to false, so a two-argument call counts as a disabling
	/// vote for both of those sides.
	/// </summary>
	public void SetTrafficEnabled(bool flag_Up,bool flag_Down,bool flag_Left=false,bool flag_Right=false)
	{
		// While locked, calls are dropped without touching the counters, so they have no effect
		// after unlocking.
		if(m_locked)
			return;
			
		// With requiredEnables 2: true then true gives 0 to 1 to 2, which opens the side; a third
		// true stays at 2; one false gives 1, which closes it again.
		m_nbEnabled[0] = Mathf.Clamp(m_nbEnabled[0]+(flag_Up?1:-1),0,requiredEnables);
		m_nbEnabled[1] = Mathf.Clamp(m_nbEnabled[1]+(flag_Down?1:-1),0,requiredEnables);
		m_nbEnabled[2] = Mathf.Clamp(m_nbEnabled[2]+(flag_Left?1:-1),0,requiredEnables);
		m_nbEnabled[3] = Mathf.Clamp(m_nbEnabled[3]+(flag_Right?1:-1),0,requiredEnables);
		
		traffic_Top = m_nbEnabled[0]>=requiredEnables;
		traffic_Bottom = m_nbEnabled[1]>=requiredEnables;
		traffic_Left = m_nbEnabled[2]>=requiredEnables;
		traffic_Right = m_nbEnabled[3]>=requiredEnables;
		
		UpdateTrafficJoints();
	}
	
	public void SetPedestriansEnabled(bool flag_Up,bool flag_Down,bool flag_Left=false,bool flag_Right=false)
	{
		if(m_locked)
			return;
		
		m_nbEnabled[4] = Mathf.Clamp(m_nbEnabled[4]+(flag_Up?1:-1),0,requiredEnables);
		m_nbEnabled[5] = Mathf.Clamp(m_nbEnabled[5]+(flag_Down?1:-1),0,requiredEnables);
		m_nbEnabled[6] = Mathf.Clamp(m_nbEnabled[6]+(flag_Left?1:-1),0,requiredEnables);
		m_nbEnabled[7] = Mathf.Clamp(m_nbEnabled[7]+(flag_Right?1:-1),0,requiredEnables);
		
		pedestrians_Top = m_nbEnabled[4]>=requiredEnables;
		pedestrians_Bottom = m_nbEnabled[5]>=requiredEnables;
		pedestrians_Left = m_nbEnabled[6]>=requiredEnables;
		pedestrians_Right = m_nbEnabled[7]>=requiredEnables;
		
		UpdatePedestrianJoints();
	}
	
	void UpdateTrafficJoints()
	{
		// Only roads of type Vehicle touch their joints; other types keep the joints as they were
		// authored.
		if(type != Vehicle.Type.Vehicle)
			return;
		
		
		if(m_trafficJointObj==null)
		{
			Transform traffic = transform.Find("Traffic Joints");
			// Returns before caching, so a road without this child never toggles any traffic
			// joint.
			if(null==traffic)
				return;
			
			m_trafficJointObj = new GameObject[traffic.childCount];
			for(int i=0;i<m_trafficJointObj.Length;i++)
				m_trafficJointObj[i] = traffic.GetChild(i).gameObject;
				
		}
		
		for(int i=0;i<m_trafficJointObj.Length;i++)
		{
			// A joint matches by its side name or by a letter name (A top, B bottom, C left, D
			// right); children with any other name are left alone.
			if(m_trafficJointObj[i].name=="Joint_Top" || m_trafficJointObj[i].name=="Joint_A")
			{
				// Checking activeSelf first skips SetActive calls that would change nothing.
				if(m_trafficJointObj[i].activeSelf!=traffic_Top)
					m_trafficJointObj[i].SetActive(traffic_Top);
			}
			else if(m_trafficJointObj[i].name=="Joint_Bottom" || m_trafficJointObj[i].name=="Joint_B")
			{
				if(m_trafficJointObj[i].activeSelf!=traffic_Bottom)
					m_trafficJointObj[i].SetActive(traffic_Bottom);
			}
			else if(m_trafficJointObj[i].name=="Joint_Left" || m_trafficJointObj[i].name=="Joint_C" )
			{
				if(m_trafficJointObj[i].activeSelf!=traffic_Left)
					m_trafficJointObj[i].SetActive(traffic_Left);
			}
			else if(m_trafficJointObj[i].name=="Joint_Right" || m_trafficJointObj[i].name=="Joint_D")
			{
				if(m_trafficJointObj[i].activeSelf!=traffic_Right)
					m_trafficJointObj[i].SetActive(traffic_Right);
			}
		}
			
	}
	
	public void UpdatePedestrianJoints()
	{
		if(type != Vehicle.Type.Vehicle)
			return;
		
		
		if(m_pedestrianJointObj==null)
		{
			Transform traffic = transform.Find("Pedestrian Joints");
			if(null==traffic)
				return;
			
			m_pedestrianJointObj = new GameObject[traffic.childCount];
			for(int i=0;i<m_pedestrianJointObj.Length;i++)
				m_pedestrianJointObj[i] = traffic.GetChild(i).gameObject;
				
		}
		
		for(int i=0;i<m_pedestrianJointObj.Length;i++)
		{
			if(m_pedestrianJointObj[i].name=="Joint_Top" || m_pedestrianJointObj[i].name=="Joint_A_Sidewalk")
			{
				if(m_pedestrianJointObj[i].activeSelf!=pedestrians_Top)
					m_pedestrianJointObj[i].SetActive(pedestrians_Top);
			}
			else if(m_pedestrianJointObj[i].name=="Joint_Bottom" || m_pedestrianJointObj[i].name=="Joint_B_Sidewalk")
			{
				if(m_pedestrianJointObj[i].activeSelf!=pedestrians_Bottom)
					m_pedestrianJointObj[i].SetActive(pedestrians_Bottom);
			}
			else if(m_pedestrianJointObj[i].name=="Joint_Right" || m_pedestrianJointObj[i].name=="Joint_C_Sidewalk")
			{
				if(m_pedestrianJointObj[i].activeSelf!=pedestrians_Right)
					m_pedestrianJointObj[i].SetActive(pedestrians_Right);
			}
			else if(m_pedestrianJointObj[i].name=="Joint_Left" || m_pedestrianJointObj[i].name=="Joint_D_Sidewalk")
			{
				if(m_pedestrianJointObj[i].activeSelf!=pedestrians_Left)
					m_pedestrianJointObj[i].SetActive(pedestrians_Left);
			}
		}
			
	}
}
