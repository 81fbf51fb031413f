using UnityEngine;
using System.Collections;

/// <summary>
/// The zoom step of the city tutorial, on the main camera: it shows the zoom buttons, points at "Zoom In" until
/// the camera is zoomed in, then at "Zoom Out" until it is zoomed out, and then tells TutorialController.
/// </summary>
public class ZoomTutorial : MonoBehaviour
{
	public float zoomedIn = 0.9f;
	public float zoomedOut = 0.1f;
	
	private UICityTutorial m_ui;
	private CameraZoom m_zoom;
	
	public void SetUI(UICityTutorial ui)
	{
		m_ui = ui;
	}
	
	IEnumerator Start()
	{
		m_zoom = GetComponent<CameraZoom>();
		yield return 0; // let the tutorial set the starting zoom
		
		if (m_ui) {
			m_ui.SetZoomingEnabled(true);
			m_ui.FocusArrowOnZoomIn();
		}
		while (m_zoom && m_zoom.targetZoom < zoomedIn)
			yield return 0;
		
		if (m_ui)
			m_ui.FocusArrowOnZoomOut();
		while (m_zoom && m_zoom.targetZoom > zoomedOut)
			yield return 0;
		
		TutorialController.Instance.HideArrow();
		TutorialController.Instance.CompleteZoomTutorial();
		Destroy(this);
	}
}
