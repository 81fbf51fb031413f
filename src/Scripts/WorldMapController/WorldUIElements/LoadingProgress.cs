/*
 * Drives a loading bar: SetProgress clamps the progress to 0..1, crops the bar texture's UV width
 * to it, moves the marker along the bar and sets the slider.
 */
using UnityEngine;

public class LoadingProgress : MonoBehaviour 
{
	public GameObject marker;
	public GameObject loadingBar;
	
	private Vector3 m_markerPosition;
	
	private UISlider m_slider;
	private UITexture m_texture;
	private Rect m_uvs;
	private float m_maxWidth = 0;
	
	void Awake()
	{
		m_slider = gameObject.GetComponentInChildren<UISlider>();
		m_markerPosition = loadingBar.transform.localPosition;
		m_texture = loadingBar.GetComponent<UITexture>();
		m_uvs = m_texture.uvRect;
		m_maxWidth = loadingBar.GetComponent<UITexture>().width;
		SetProgress(0.0f);
	}
	
	void FixedUpdate()
	{
		// Scrolls the UV offset left at 0.3 per second, but the change shows only when SetProgress
		// next writes uvRect.
		m_uvs.x -= 0.3f * Time.fixedDeltaTime;
	}
	
	public void SetProgress(float progress)
	{
		if(m_slider){
			float pos = Mathf.Clamp01(progress);
			
			m_uvs.width = pos;
			m_texture.uvRect = m_uvs;
			
			//calculate offset for slider 
			float position = m_markerPosition.x + (pos * m_maxWidth);
			marker.transform.localPosition = new Vector3(position, m_markerPosition.y, m_markerPosition.z);
			
			m_slider.sliderValue = pos;
		}
	}
}
