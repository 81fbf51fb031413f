/*
 * Hides or shows every UISprite under this object together, starting hidden.
 */
using UnityEngine;

public class UITutorialDragCar : MonoBehaviour
{
	public Transform drag;
	UISprite[] m_sprites;
	
	
	void Awake ()
	{
		m_sprites = gameObject.GetComponentsInChildren<UISprite>();
		SetHide(true);
	}
		
	public void SetHide(bool e)
	{
		foreach(UISprite s in m_sprites)
		{
			s.enabled = !e;
		}
	}
}
