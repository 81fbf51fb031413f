/*
 * Turns its transform about the up axis as the mouse is dragged sideways, smoothing the motion and
 * measuring it from the rotation captured at Initialize.
 */
using UnityEngine;

public class DragObject : MonoBehaviour {	
	
	public bool init = false;

	private Vector3 lastMousePosition;
	private Quaternion initRotation;
	private Vector3 delta = Vector3.zero;

	public int smoothRot = 50;
	public float sensivity = 5.0f;

	private float angle = 0;
	private float lastangle = 0;
	private bool draggable = false;
	private float m_pressTime = 0.0f;

	private bool m_doUpdatePressTime = false;

	public bool rotate = true;

	void Start()
	{		
		Initialize();
	}

	/// <summary>
	/// Called at Start and when GarageCirclePlatform unlocks this platform. It resets both angles
	/// and takes the current mouse position, so the next frame's delta is zero.
	/// </summary>
	public void Initialize()
	{
		angle = lastangle = 0;
		lastMousePosition = Input.mousePosition;
		initRotation = transform.localRotation;
		init = true;
	}

	public void OnDragEnable ()
	{
		draggable = true;
	}

	public void OnDragDesable ()
	{
		m_doUpdatePressTime = false;
		draggable = false;
	}


	void Update () 
	{           
		if(m_doUpdatePressTime)
		{
			m_pressTime += Time.deltaTime;
		}

		Vector3 mousePosition = Input.mousePosition;
		// Nothing moves while init is false, which GarageCirclePlatform's locking sets.
		if(init)
		{
			if(Input.GetMouseButton(0) && draggable)
			{
				// Moving the mouse 50 pixels left gives delta.x 10, a 10 degree turn.
				delta = (lastMousePosition - mousePosition) * 0.2f;
				angle += delta.x;	
			}
			
			// lastangle closes on angle by deltaTime times smoothRot each frame; 0.01 times 50
			// covers half the gap.
			float slerpAngle = Mathf.Lerp(lastangle, angle, Time.deltaTime*smoothRot);
            if (rotate) transform.localRotation = Quaternion.AngleAxis(slerpAngle, Vector3.up) * initRotation;
            // Updated even when not dragging, so a new press never counts earlier mouse movement.
            lastMousePosition = mousePosition;
            lastangle = slerpAngle;
            
		}			
	}
}
