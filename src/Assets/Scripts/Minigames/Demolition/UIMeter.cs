/*
 * Mirrors a Meter on a slider each frame and animates its yellow and green zone widths toward
 * targets set by SetupMeter. Update detects a new target, restarts the timer and lerps each zone
 * from the previous target to the new one over ANIM_TIME. While the meter is stopped the zones and
 * slider freeze, but the widget's alpha still follows the meter's Hide flag.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class UIMeter : MonoBehaviour
{
	public enum Orientation
	{
		Vertical = 0,
		Horizontal = 1
	}
	
	public Meter meter;
	public UITimerMeter timerMeter;
	public float ANIM_TIME = 1.0f;
	
	public UISprite redZone;
	public UISprite yellowZone;
	public UISprite greenZone;
	
	public bool reverse = false;
	
	//Private.
	private DemolitionController m_demolitionController;
	private UISlider m_slider;
	private UIWidget m_widget;
	private float m_time;
	
	private float m_yellowWidth;
	private float m_greenWidth;
	
	private float m_currentGreenWidth;
	private float m_currentYellowWidth;
	
	private float previousYellowWidth = 0.0f;
	private float previousGreenWidth = 0.0f;
	
	private void Awake()
	{
		m_slider = GetComponent<UISlider>();
		
		m_demolitionController = FindObjectOfType( typeof( DemolitionController ) ) as DemolitionController;
		if ( m_demolitionController == null )
		{
		}
		
		m_widget = transform.parent.GetComponent<UIWidget>();
		if ( m_widget == null )
		{
		}
		
		previousYellowWidth = yellowZone.width;
		previousGreenWidth = greenZone.width;
	}
	
	private void Update()
	{	
		if ( meter != null )
		{
			if ( !meter.Stop )
			{
				// A changed target restarts the animation from the last applied target, not from
				// the width currently drawn.
				if ( m_yellowWidth != m_currentYellowWidth || m_greenWidth != m_currentGreenWidth )
				{
					previousYellowWidth = m_yellowWidth;
					previousGreenWidth = m_greenWidth;
					
					m_time = 0.0f;
				}
				
				m_yellowWidth = m_currentYellowWidth;
				m_greenWidth = m_currentGreenWidth;
				
				m_time = Mathf.Clamp( m_time + Time.deltaTime, 0.0f, ANIM_TIME );
				
				yellowZone.width = (int) Mathf.Lerp( previousYellowWidth, m_yellowWidth, m_time / ANIM_TIME );
				greenZone.width = (int) Mathf.Lerp( previousGreenWidth, m_greenWidth, m_time / ANIM_TIME );
				
				if ( reverse )
				{
					m_slider.value = 1.0f - meter.CurrentValue;
				}
				else
				{
					m_slider.value = meter.CurrentValue;
				}
			}
			
			Hide( meter.Hide );
		}
	}
	
	public void SetupMeter( float yellowX, float yellowW, float greenX, float greenW )
	{
		// Arguments are fractions of the red zone; with a red width of 200, yellowW 0.5 gives a
		// target of 100 and yellowX 0.25 places the yellow zone at x 50.
		m_currentYellowWidth = redZone.width * yellowW;
		m_currentGreenWidth = redZone.width * greenW;

		Vector3 posY = yellowZone.transform.localPosition;
		posY.x = (int) ( yellowX * redZone.width );
		yellowZone.transform.localPosition = posY;
		
		Vector3 posG = greenZone.transform.localPosition;	
		posG.x = (int) ( redZone.transform.localPosition.x + ( greenX * redZone.width ) );
		greenZone.transform.localPosition = posG;
	}
	
	public void Reset()
	{
		// Targets are not cleared, so the next unstopped Update redraws the zones by lerping from
		// the stored previous width toward the same target.
		yellowZone.width = 0;
		greenZone.width = 0;
		
		m_time = 0;
	}

	private void Hide( bool e = true )
	{
		m_widget.alpha = ( e ) ? 0.0f : 1.0f;
	}
}
