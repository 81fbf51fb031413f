/*
 * Keeps a UI arrow sprite on its target every frame after other movement. It either copies a UI
 * transform's position or projects a world-space target through the main camera into the UI
 * camera.
 */
using UnityEngine;

public class UITutorialArrow : MonoBehaviour 
{
	public Transform target;
	public bool targetIsInWorldSpace = false;
	public Vector3 offset = Vector3.zero;
	public Vector3 rotation = Vector3.zero;
	
	Camera m_uiCamera;
	UISprite m_sprite;
	
	void Awake()
	{
		m_uiCamera = gameObject.GetComponentInParents<Camera>();
		m_sprite = gameObject.GetComponentInChildren<UISprite>();
		SetHidden(true);
	}
	
	public void SetHidden(bool b)
	{
		m_sprite.enabled = !b;
	}
	
	void LateUpdate()
	{
		if(target != null && Camera.main != null)
		{			
			if(targetIsInWorldSpace)
			{
				//calculate position
				Vector3 viewportPos = Vector3.zero;
				viewportPos = Camera.main.WorldToViewportPoint(target.position);
				viewportPos.z = Camera.main.nearClipPlane;
				viewportPos = m_uiCamera.ViewportToWorldPoint(viewportPos);
				viewportPos.z = 0;
				
				//apply position
				transform.position = viewportPos;
			}
			else
			{
				transform.position = target.transform.position;
			}
			
			// The offset and a -10 z shift are added in local space after positioning, and
			// rotation replaces the local Euler angles each frame.
			transform.localPosition += offset + new Vector3(0f, 0f, -10f);
			transform.localEulerAngles = rotation;
		}
	}
}
