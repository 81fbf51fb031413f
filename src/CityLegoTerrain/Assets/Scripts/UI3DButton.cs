using UnityEngine;

/// <summary>
/// Base of the buttons that stand in the 3D city (job markers, mission signs): a press that turns into a drag
/// of the camera is no click, and canceled tells the subclass's OnClick so.
/// </summary>
public class UI3DButton : MonoBehaviour
{
	public float dragThreshold = 10f;
	
	private bool m_canceled = false;
	private Vector2 m_drag = Vector2.zero;
	
	public bool canceled
	{
		get { return m_canceled; }
	}
	
	void OnPress(bool pressed)
	{
		if (pressed) {
			m_canceled = false;
			m_drag = Vector2.zero;
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		m_drag += delta;
		if (m_drag.magnitude > dragThreshold)
			m_canceled = true;
	}
}
