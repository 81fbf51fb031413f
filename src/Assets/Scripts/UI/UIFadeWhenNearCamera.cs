/*
 * Each LateUpdate sets the panel's alpha from its distance to the main camera. The panel is
 * invisible within startDistance and fades in over the next endDistance units; at the defaults, a
 * distance of 10 gives (10−5)/10 = 0.5.
 */
using UnityEngine;

public class UIFadeWhenNearCamera : MonoBehaviour {

	UIPanel m_panel;
	public float startDistance = 5;
	public float endDistance = 10;

	void Start () {
		m_panel = GetComponent<UIPanel>();
	}

	void LateUpdate ()
	{
		if(Camera.main)
		{
			float d = Vector3.Distance(Camera.main.transform.position, transform.position);
			d -= startDistance;
			m_panel.alpha = Mathf.Clamp01(d / endDistance);
		}
	}
}
