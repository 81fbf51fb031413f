/*
 * Dims the city UI for the tutorial and hides the sidebar buttons and camera controls, which it
 * finds by child path. Both are restored when this object is destroyed. The zoom helpers recolour
 * the zoom buttons and point the tutorial arrow at them.
 */
using UnityEngine;

public class UICityTutorial : MonoBehaviour
{
	GameObject m_sidebar;
	GameObject m_cameracontrols;
	
	void Awake()
	{
		m_sidebar = transform.FindChild("Camera (2)/Anchor - Left/Buttons").gameObject;
		m_cameracontrols = transform.FindChild("Camera (2)/Anchor - Bottom Right/Camera Controls").gameObject;
	}
	
	void Start()
	{
		gameObject.SetColor(Color.gray);
		m_sidebar.SetActive(false);
		m_cameracontrols.SetActive(false);
		SetZoomingEnabled(false);
	}
	
	/// <summary>
	/// The controls are switched on while each Movement button's collider is set to the opposite of
	/// e. They then stay active only when e is true.
	/// </summary>
	public void SetZoomingEnabled(bool e)
	{
		m_cameracontrols.SetActive(true);
		Transform movement = m_cameracontrols.transform.FindChild("Movement");
		UIButtonMessage[] kids = movement.GetComponents<UIButtonMessage>();
		foreach(UIButtonMessage button in kids)
		{
			button.collider.enabled = !e;	
		}
		m_cameracontrols.SetActive(e);
	}
	
	public void FocusArrowOnZoomIn()
	{
		Transform zoomin = m_cameracontrols.transform.FindChild("Zooming/Zoom In");
		zoomin.gameObject.SetColor(Color.white);
		TutorialController.Instance.SetArrow( zoomin, new Vector3(1f, 25f, 0f), false);
	}
	
	/// <summary>
	/// Zoom In is greyed back out before Zoom Out is highlighted, so only one zoom button stands
	/// out at a time.
	/// </summary>
	public void FocusArrowOnZoomOut()
	{
		Transform zoomin = m_cameracontrols.transform.FindChild("Zooming/Zoom In");
		zoomin.gameObject.SetColor(Color.gray);
		
		Transform zoomout = m_cameracontrols.transform.FindChild("Zooming/Zoom Out");
		zoomout.gameObject.SetColor(Color.white);
		TutorialController.Instance.SetArrow( zoomout, new Vector3(1f, 25f, 0f), false);
	}

	void OnDestroy()
	{
		m_sidebar.SetActive(true);
		m_cameracontrols.SetActive(true);
	}
}
