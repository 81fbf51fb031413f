/*
 * Moves the camera toward a building picked with the mouse and back to its starting pose when
 * focus ends. Releasing the left button over the chosen layer sets the target and broadcasts
 * "OnBuildingToolFocus" with true. The same message with false clears the target. LateUpdate eases
 * position and facing every frame toward either the target's front view or the stored defaults.
 */
using UnityEngine;

public class BuildingToolCamera : MonoBehaviour 
{
	public float distance = 10f;
	public float altitude = 1f;
	public float smooth = 5f;
	public LayerMask layer;
	
	private bool m_startFocus = false;
	private Transform m_target = null;
	private Vector3 m_defaultPos;
	private Vector3 m_defaultForward;
	
	void Start () 
	{
		Messenger<GameObject,bool>.AddListener("OnBuildingToolFocus", OnFocus);	
	
		m_defaultPos = transform.localPosition;
		m_defaultForward = transform.forward;
	}

	void OnDestroy()
	{
		Messenger<GameObject,bool>.RemoveListener("OnBuildingToolFocus", OnFocus);
	}
	
	private void OnFocus(GameObject target, bool active)
	{		
		if(!active)
		{
			m_target = null;
			m_startFocus = active;
		}
	}

	void Update () 
	{
		if(Input.GetMouseButtonUp(0))
		{
			// While a target is focused, more clicks are ignored until a false focus message
			// resets m_startFocus.
			if(!m_startFocus)
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer.value))
				{
					m_startFocus = true; 
					m_target = hit.transform;
					
					Messenger<GameObject,bool>.Broadcast("OnBuildingToolFocus", m_target.gameObject, true);
				}
			}
		}
	}
	
	void LateUpdate () 
	{	
		// Follow target 
		if (m_target) {
			//Position
			Vector3 pos = Vector3.up * altitude;
			
			Vector3 posFwd;
			
			posFwd = m_target.forward * distance;
	
			// The goal point is distance units along the target's forward plus altitude units up.
			// With smooth 5 at 60 fps, each frame closes about 8% of the remaining gap.
			transform.position = Vector3.Lerp(transform.position, m_target.position + posFwd + pos, Time.deltaTime * smooth);
			
			//Rotation
			transform.forward = Vector3.Slerp(transform.forward, -m_target.forward, Time.deltaTime * smooth);
		} 
		else 
		{
			transform.position = Vector3.Lerp(transform.position, m_defaultPos, Time.deltaTime * smooth);
			transform.forward = Vector3.Slerp(transform.forward, m_defaultForward, Time.deltaTime * smooth);
			
		}
	}
}
