using UnityEngine;

// Written for the build: steers the coast guard helicopter over the sea from the input while control is enabled; a storm takes control away (OnWillLoseControl) and gives it back (OnWillGainControl).
public class HelicopterControls : MonoBehaviour
{
	public bool controlEnabled = true;
	
	public float speed = 20.0f;
	
	InputManager m_input;
	
	void Awake()
	{
		m_input = FindObjectOfType(typeof(InputManager)) as InputManager;
	}
	
	void OnWillLoseControl()
	{
		controlEnabled = false;
	}
	
	void OnWillGainControl()
	{
		controlEnabled = true;
	}
	
	void Update()
	{
		if(controlEnabled)
		{
			Vector3 direction = new Vector3(m_input.GetHorizontalInput(), 0.0f, m_input.GetVerticalInput());
			
			transform.position += Vector3.ClampMagnitude(direction, 1.0f) * speed * Time.deltaTime;
			
			Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", direction == Vector3.zero ? CGRAudio.AudioEnum.HelicopterEngineLoop : CGRAudio.AudioEnum.HelicopterEngineMoving, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
