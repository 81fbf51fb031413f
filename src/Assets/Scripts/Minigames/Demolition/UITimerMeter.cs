/*
 * Shows a GameTimer's progress as a sprite fill that shifts from green through yellow to red as
 * elapsed time approaches delay. The timer is found or added on the same object in Start and is
 * driven by start, stop and reset messages.
 */
using UnityEngine;

public class UITimerMeter : MonoBehaviour
{
	public UISprite sprites;
	public float delay = 0.0f;
	public float smooth = 10f;
	
	private GameTimer m_timer;
	private float fillRatio = 0.0f;
	
	private void Start()
	{
		m_timer = gameObject.GetOrAddComponent<GameTimer>();
		sprites.fillAmount = 0f;
	}
	
	public void StartUITimer()
	{
		sprites.fillAmount = 0f;
		
		if( m_timer != null )
		{
			m_timer.startAutomatically = false;
			m_timer.SendMessage( "StartTimer", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	public void ResetUITimer()
	{
		sprites.fillAmount = 0f;
		
		if( m_timer != null )
		{
			m_timer.startAutomatically = false;
			m_timer.SendMessage( "StopTimer", SendMessageOptions.DontRequireReceiver );
			m_timer.SendMessage( "ResetTimer", SendMessageOptions.DontRequireReceiver );
		}
	}
		
	private void Update()
	{
		if( m_timer != null )
		{
			if( m_timer != null )
			{
				// A delay of 10 with 5 seconds elapsed fills half the sprite.
				fillRatio = Mathf.Clamp01( m_timer.elapsed / delay );
				sprites.fillAmount = fillRatio;
			}
		}
		
		if( sprites.fillAmount > 0.5f )
		{
			// Each half of the fill range maps onto one colour pair; a fill of 0.75 sits halfway
			// between yellow and red.
			sprites.color = Color.Lerp( Color.yellow, Color.red, ( sprites.fillAmount - 0.5f ) * 2 );
		}
		else
		{
			sprites.color = Color.Lerp( Color.green, Color.yellow, sprites.fillAmount * 2 );
		}
	}
}
