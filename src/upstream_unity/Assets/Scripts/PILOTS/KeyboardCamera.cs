/*
 * Zooms the camera along the world Z axis away from its starting position. m_input collects held
 * UI buttons, the vertical axis, pinch gestures and the scroll wheel, and is clamped to 0..range.
 * The position eases toward that distance by smooth*deltaTime of the gap each frame. The focus
 * controller reaches SetInputEnabled and Reset through SendMessage, and isHover lets the click
 * picker ignore presses made over the zoom buttons.
 */
using UnityEngine;

public class KeyboardCamera : MonoBehaviour
{
	float m_input;
	
	public float range = 50;
	
	public float smooth = 5;

	bool m_isOver;
	
	float uiinput = 0.5f;
	
	float pinchInput = 0.2f;
	
	Vector3 m_initPos = Vector3.zero;	
	
	bool m_inputEnable = true;
	
	bool m_pressedForward;
	
	bool m_pressedBackward;
	
	public bool isHover
	{
		get { return m_isOver; }
	}
	
	void Awake()
	{
		m_initPos = transform.position;

	}
	
	void OnDisable()
	{
		EasyTouch.On_PinchIn -= OnPinchIn;
		EasyTouch.On_PinchOut -= OnPinchOut;
	}
		
	void OnEnable()
	{
		EasyTouch.On_PinchIn += OnPinchIn;
		EasyTouch.On_PinchOut += OnPinchOut;
	}
	
	void OnPinchIn(Gesture gesture)
	{
		 m_input -= pinchInput;
	}
		
	void OnPinchOut(Gesture gesture)
	{
		 m_input += pinchInput; 
	}
	
	void Update()
	{
		if(m_inputEnable)
		{
			if(m_pressedForward)
			{
				m_input += uiinput;
			}
			else if(m_pressedBackward)
			{
				m_input -= uiinput;
			}
				
			m_input += Input.GetAxis("Vertical");
			// For example, with range 50, an m_input of 49.8 plus a held button's 0.5 gives 50.3,
			// which is clamped to 50.
			m_input = Mathf.Clamp(m_input, 0, range);

			transform.position = Vector3.Lerp(transform.position, m_initPos - Vector3.forward * m_input, smooth * Time.deltaTime);
		
			// Scroll changes are added after the clamp, so they are clamped on the next enabled
			// frame.
			if( Input.GetAxis("Mouse ScrollWheel") > 0 )
			{
				m_input += uiinput;
			}
			else if(Input.GetAxis("Mouse ScrollWheel") < 0 )
			{
				m_input -= uiinput;
			}
		}
	}
	
	void SetInputEnabled(bool e)
	{
		m_inputEnable = e;
	}
	
	void Reset()
	{
		m_input = 0;
	}
	
	public void StopUIinputForward()
	{
		m_pressedForward = false;
	}
	
	public void StartUIinputForward()
	{
		m_pressedForward = true;
	}
	
	public void StopUIinputBackward()
	{
		m_pressedBackward = false;
	}
	
	public void StartUIinputBackward()
	{
		m_pressedBackward = true;
	}
	
	public void OnHover()
	{
		m_isOver = true;
	}
	
	public void OnOut()
	{
		m_isOver = false;
	}
}
