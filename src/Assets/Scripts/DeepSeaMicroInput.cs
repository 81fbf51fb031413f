/*
 * Wraps Unity input for the deep-sea minigame. It offers per-frame key and mouse queries, plus
 * press flags that UI callbacks set and OnRelease clears. Update tracks which device was used
 * last.
 */
using UnityEngine;

public class DeepSeaMicroInput : MonoBehaviour 
{
	private bool m_onPressRight = false;
	private bool m_onPressLeft = false;
	private bool m_onClickButton = false;
	
	private bool m_useKeyboard = false;
	private bool m_useMouse = false;
	private Vector3 m_lastMousePosition = Vector3.zero;

	public bool isOnPressLeft
	{
		get
		{
			return m_onPressLeft;
		}
	}
	
	public bool isOnPressRight
	{
		get
		{
			return m_onPressRight;
		}
	}
	
	public bool isOnClickButton
	{
		get
		{
			return m_onClickButton;
		}
	}
	
	public bool useKeyboard {
		get {
			return m_useKeyboard;
		}
	}

	public bool useMouse {
		get {
			return m_useMouse;
		}
	}
		
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A held key takes priority. With no key held and a mouse that hasn't moved, both flags
		// keep their last values.
		if (Input.anyKey) {
			m_useKeyboard = true;
			m_useMouse = false;
		} else if (Input.mousePosition != m_lastMousePosition) {
			m_useKeyboard = false;
			m_useMouse = true;
			m_lastMousePosition = Input.mousePosition;
		}
	}
	
	/// <summary>
	/// ClickLeft and ClickRight use GetMouseButtonDown, so they are true only on the frame the
	/// button goes down.
	/// </summary>
	public bool ClickLeft()
	{
		if(Input.GetMouseButtonDown(0))
		{
			return true;
		}
		
		return false;
	}
	
	public bool ClickRight()
	{
		if(Input.GetMouseButtonDown(1))
		{
			return true;
		}
		
		return false; 	
	}
	
	/// <summary>
	/// PressKey uses GetKey, so it stays true every frame while the key is held, unlike the arrow
	/// methods, which fire once per press.
	/// </summary>
	public bool PressKey(KeyCode code)
	{
		return Input.GetKey(code);	
	}
	
	public bool RightArrow()
	{
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			return true;
		}
		
		return false; 	
	}
	
	public bool LeftArrow()
	{
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			return true;
		}
		
		return false; 	
	}
	
	public bool UpArrow()
	{
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			return true;
		}
		
		return false; 	
	}
	
	public bool DownArrow()
	{
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			return true;
		}
		
		return false; 	
	}
	
	public Vector3 MousePosition()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// These flags stay set until OnRelease, which clears all three together, so releasing one also
	/// clears the others.
	/// </summary>
	public void OnClickButton()
	{
		m_onClickButton = true;
		
	}

	public void OnPressLeft()
	{
		m_onPressLeft = true;
		
	}

	public void OnPressRight()
	{
		m_onPressRight = true;
		
	}	

	public void OnRelease()
	{
		m_onPressRight = m_onPressLeft = m_onClickButton = false;
	}
}
