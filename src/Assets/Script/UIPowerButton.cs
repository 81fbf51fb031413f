/*
 * Finds the InputManager and hides this object's first child in Awake. The object must have at
 * least one child, or GetChild throws.
 */
using UnityEngine;

public class UIPowerButton : MonoBehaviour {
	
	private InputManager m_input;
	private GameObject button;
	
	void Awake () {
		
		m_input = FindObjectOfType(typeof(InputManager)) as InputManager;	
		
		button = transform.GetChild(0).gameObject;
		
		button.SetActive(false);
	}
}
