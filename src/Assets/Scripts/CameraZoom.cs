using UnityEngine;

/// <summary>
/// The zoom of the city camera, from 0 (farthest, widest view) to 1 (closest): the mouse wheel, a two-finger pinch
/// and the zoom buttons (ZoomIn, ZoomOut) move targetZoom, the "SetZoom" message sets it, and zoom follows it
/// smoothly as the camera's field of view.
/// </summary>
public class CameraZoom : MonoBehaviour
{
	public float minFieldOfView = 20f;
	public float maxFieldOfView = 60f;
	public float step = 0.2f;
	public float wheelSensitivity = 1f;
	public float pinchSensitivity = 0.005f;
	public float smooth = 5f;
	
	private float m_zoom = 0.5f;
	private float m_targetZoom = 0.5f;
	private bool m_inputEnabled = true;
	
	public float zoom { get { return m_zoom; } }
	public float targetZoom { get { return m_targetZoom; } }
	
	public void SetInputEnabled(bool b)
	{
		m_inputEnabled = b;
	}
	
	public void SetZoom(float value)
	{
		m_targetZoom = Mathf.Clamp01(value);
	}
	
	public void ZoomIn()
	{
		SetZoom(m_targetZoom + step);
	}
	
	public void ZoomOut()
	{
		SetZoom(m_targetZoom - step);
	}
	
	void Start()
	{
		Camera cam = GetComponent<Camera>();
		if (cam)
			m_zoom = m_targetZoom = Mathf.Clamp01(Mathf.InverseLerp(maxFieldOfView, minFieldOfView, cam.fieldOfView));
	}
	
	void Update()
	{
		if (m_inputEnabled) {
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			if (wheel != 0f)
				SetZoom(m_targetZoom + wheel * wheelSensitivity);
			
			if (Input.touchCount == 2) {
				Touch a = Input.GetTouch(0);
				Touch b = Input.GetTouch(1);
				float previous = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
				float current = (a.position - b.position).magnitude;
				SetZoom(m_targetZoom + (current - previous) * pinchSensitivity);
			}
		}
		
		m_zoom = Mathf.Lerp(m_zoom, m_targetZoom, Mathf.Clamp01(Time.deltaTime * smooth));
		Camera cam = GetComponent<Camera>();
		if (cam)
			cam.fieldOfView = Mathf.Lerp(maxFieldOfView, minFieldOfView, m_zoom);
	}
}
