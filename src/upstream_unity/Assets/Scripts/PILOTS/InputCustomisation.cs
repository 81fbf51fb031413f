/*
 * Turns a left-button release into a selection. While focus is set and the pointer is not over the
 * zoom buttons, a ray from the main camera through the pointer, tested against the layer mask,
 * picks an object that is broadcast as "Selected". Focus then stays off until "Unselected"
 * arrives, so only one pick happens per selection.
 */
using UnityEngine;

public class InputCustomisation : MonoBehaviour
{	
	public LayerMask layer;
	
	public KeyboardCamera m_keyBoardCamera;

	public bool focus = true;	


	void Awake()
	{
		Messenger.AddListener("Unselected",OnFocus);
		
		if(!m_keyBoardCamera)
			m_keyBoardCamera = FindObjectOfType(typeof(KeyboardCamera)) as KeyboardCamera;
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("Unselected",OnFocus);	
	}

	void OnFocus()
	{
		focus = true;
	}

 	void Update()
    {
		if(Input.GetMouseButtonUp(0) && focus && !m_keyBoardCamera.isHover)
		{
			RaycastHit hit;
	        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

	        if(Physics.Raycast(ray, out hit, Mathf.Infinity, layer.value))
	        {
				focus  = false;
				Messenger<GameObject>.Broadcast("Selected", hit.transform.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}


}
