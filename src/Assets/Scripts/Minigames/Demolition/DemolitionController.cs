using UnityEngine;
using System.Collections;

public class DemolitionController : MonoBehaviour
{
	public Meter meter;
	public UIMeter uiMeter;
	public UITimerMeter timerMeter;
	public float rotationAngle = 40.0f;
	public float yellowWidth = 0.4f;
	public float greenWidth = 0.15f;
	
	private Demolition m_demolition;
	private DemolitionInputs m_inputs;
	private WreckingBall m_wreckingBall;
	private DemolitionCamera m_camera;
	
	private int m_hits = 0;
	private int m_perfectHits = 0;
	private int m_misses = 0;
	private bool m_hitClicked = false;
	
	public int Hits { get { return m_hits; } }
	public int PerfectHits { get { return m_perfectHits; } }
	public int Misses { get { return m_misses; } }
	
	private void Awake()
	{
		m_demolition = FindObjectOfType( typeof( Demolition ) ) as Demolition;
		m_inputs = FindObjectOfType( typeof( DemolitionInputs ) ) as DemolitionInputs;
		m_wreckingBall = FindObjectOfType( typeof( WreckingBall ) ) as WreckingBall;
		m_camera = FindObjectOfType( typeof( DemolitionCamera ) ) as DemolitionCamera;
	}
	
	public void Begin()
	{
		StartCoroutine( "Play" );
	}
	
	public void End()
	{
		StopCoroutine( "Play" );
		
		m_demolition.StopTracking = true;
		m_demolition.Hide( true );
		meter.Stop = true;
		meter.Hide = true;
	}
	
	public void OnClickHit()
	{
		m_hitClicked = true;
	}
	
	private void SetCameraState( DemolitionCamera.CameraState state )
	{
		if ( m_camera != null )
		{
			m_camera.SetState( state );
		}
	}
	
	IEnumerator Play()
	{
		while ( m_demolition.DemolitionPointLeft > 0 )
		{
			// Pick a point of the building.
			SetCameraState( DemolitionCamera.CameraState.SelectionPoint );
			m_demolition.Hide( false );
			m_demolition.StopTracking = false;
			yield return 0;
			
			while ( !m_demolition.Selected || m_demolition.CurrentPoint == null )
			{
				yield return 0;
			}
			
			DemolitionPoint point = m_demolition.CurrentPoint;
			m_demolition.StopTracking = true;
			m_demolition.Hide( true );
			
			m_wreckingBall.OnMove();
			while ( m_wreckingBall.IsOnMove )
			{
				yield return 0;
			}
			
			// Swing: stop the meter in its green zone for a perfect hit, in its yellow zone for a hit.
			SetCameraState( DemolitionCamera.CameraState.FocusRotation );
			bool hit = false;
			bool perfect = false;
			while ( !hit )
			{
				float yellowX = Random.Range( 0.0f, 1.0f - yellowWidth );
				float greenX = yellowX + Random.Range( 0.0f, yellowWidth - greenWidth );
				uiMeter.SetupMeter( yellowX, yellowWidth, greenX, greenWidth );
				if ( timerMeter != null )
				{
					timerMeter.StartUITimer();
				}
				
				meter.Run();
				m_hitClicked = false;
				Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.Rotate, MessengerMode.DONT_REQUIRE_LISTENER );
				yield return 0;
				
				while ( !m_inputs.GetKeyDown( KeyCode.Space ) && !m_hitClicked )
				{
					m_wreckingBall.RotateBody( meter.CurrentValue * rotationAngle );
					Messenger<float>.Broadcast( "RotationVolume", meter.CurrentValue, MessengerMode.DONT_REQUIRE_LISTENER );
					yield return 0;
				}
				
				meter.Stop = true;
				if ( timerMeter != null )
				{
					timerMeter.ResetUITimer();
				}
				
				float value = meter.CurrentValue;
				perfect = ( value >= greenX && value <= greenX + greenWidth );
				hit = ( value >= yellowX && value <= yellowX + yellowWidth );
				if ( !hit )
				{
					m_misses++;
					Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.StopEngine, MessengerMode.DONT_REQUIRE_LISTENER );
				}
			}
			
			meter.Hide = true;
			m_hits++;
			if ( perfect )
			{
				m_perfectHits++;
			}
			
			SetCameraState( DemolitionCamera.CameraState.Demolition );
			m_wreckingBall.OnDestroyBuilding( perfect );
			yield return 0;
			while ( m_wreckingBall.IsOnDestroy )
			{
				yield return 0;
			}
			
			m_demolition.Pop( point );
		}
		
		Messenger<bool>.Broadcast( "CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
