/*
 * Runs the demolition machine. MoveToTarget drives it along x to six units short of the current
 * building part, and DestroyAnimation swings the ball, breaks that part and then starts
 * MoveToOrigin to return to a fixed x. Travel time grows with distance, and each leg plays the
 * track animation forwards or backwards and broadcasts matching engine sounds. The m_move and
 * m_destroy flags stop OnMove and OnDestroyBuilding from starting a second copy of a running
 * coroutine, and these coroutines share the m_time counter.
 */
using UnityEngine;
using System.Collections;

public class WreckingBall : MonoBehaviour
{
	private enum Direction
	{
		None,
		Left,
		Right
	}
	
	// Public.
	public Transform body;
	public Transform ball;
	public Transform rope;
	public Transform position;
	public Transform positionBack;
	public Animation trackAnimation;
	public float delayMovement = 3.0f;
	public float delayStepOne = 0.4f;
	public float delayStepTwo = 0.4f;
	public float delaystepThree = 0.7f;
	
	public GameObject ballContainer;
	public float ballAngle = 15.0f;
	
	public float duration = 2.0f;
	/// <summary>
	/// X position the machine returns to after each hit.
	/// </summary>
	private float xOrigin = -5.36f;
	
	// Private.
	private Direction m_direction = Direction.None;
	private float m_time = 0.0f;
	private int m_count = 0;
	private bool m_move = false;
	private bool m_destroy = false;
	
	private float m_ballTime = 0.0f;
	
	private Demolition m_demolition = null;

	private Vector3 m_rope;
	private Vector3 m_ballOriginPosition = Vector3.zero;
	
	private bool m_perfectHit = false;
	
	private float m_offset = 0.0f;
	private Vector3 m_refPosition = Vector3.zero;
	/// <summary>
	/// Last offset applied by UpdateBallPosition, removed before the next one is added.
	/// </summary>
	private float m_prevValue = 0.0f;
	
	public bool IsOnMove { get{ return m_move; } }
	public bool IsOnDestroy { get{ return m_destroy; } }

	void Awake()
	{	
		m_demolition = ( FindObjectOfType( typeof( Demolition ) ) as Demolition );
		
		m_rope = ( ball.position - rope.position ).normalized;
		m_ballOriginPosition = ball.localPosition;
	}
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine("AddPendulum");
	}
	
	IEnumerator AddPendulum()
	{
		// Lowers the ball container, then after half a second starts an endless ping-pong move
		// toward a slightly lower y.
		iTween.MoveTo( ballContainer, iTween.Hash(
			"y", -5.44f,
			"islocal", true,
			"time", 0.6f,
			"easetype", iTween.EaseType.linear ) );
		
		yield return new WaitForSeconds(0.5f);
		
		iTween.MoveTo( ballContainer, iTween.Hash(
			"y", -5.56f,
			"islocal", true,
			"looptype", iTween.LoopType.pingPong,
			"time", 1.2f,
			"easetype", iTween.EaseType.linear ) );		
	}
	
	/// <summary>
	/// Replaces rather than accumulates the vertical offset: with a previous offset of 0.2 and val
	/// 0.5, the ball's y rises by 0.3 net.
	/// </summary>
	void UpdateBallPosition( float val )
	{
		m_refPosition = ball.localPosition;
		m_refPosition.y -= m_prevValue;
		
		m_offset = val;
		m_refPosition.y += val;
		ball.localPosition = m_refPosition;
		
		m_prevValue = val;
	}
	
	public void RotateBody( float angle )
	{
		body.localRotation = Quaternion.Euler( new Vector3( 0.0f, 0.0f, angle ) );
	}
	
	public void OnMove()
	{
		if ( !m_move )
		{
			StartCoroutine("MoveToTarget");
		}
	}
	
	public void OnDestroyBuilding( bool pPerfect )
	{
		// Stored even while a swing is running, so the impact uses the latest value passed.
		m_perfectHit = pPerfect;
		
		if ( !m_destroy )
		{
			StartCoroutine("DestroyAnimation");
		}
	}
	
	IEnumerator MoveToTarget()
	{
		m_move = true;
		m_time = 0.0f;
		
		Vector3 position = transform.position;
		Vector3 ballPosition = ball.position;
		// The time scales with distance: 4 units at a delayMovement of 3 take 12 seconds.
		float moveXTo = m_demolition.CurrentPoint.buildingPart.position.x - 6.0f;
		m_direction = ( position.x > moveXTo ) ? Direction.Left : Direction.Right;
		
		float dist = Mathf.Abs( moveXTo - position.x );
		float timeToMove = dist * delayMovement;
		
		// A negative speed plays the track clip backwards when moving toward lower x.
		trackAnimation[ "Take 001" ].speed = (position.x > moveXTo) ? -1.0f : 1.0f;
		trackAnimation.Play();
		
		if ( position.x > moveXTo )
		{
			Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.MoveBackward );	
		}
		else
		{
			Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.MoveForward );	
		}
		
		// A zero distance gives a zero duration, so the loop is skipped and the engine stop
		// follows at once.
		while( m_time < timeToMove )
		{
			m_time += Time.deltaTime;
			transform.position = Vector3.Lerp( position, new Vector3( moveXTo, position.y, position.z ), m_time / timeToMove );
			// Over the same time, the ball's height is lerped to two units above the part.
			ball.position = new Vector3( ball.position.x, Mathf.Lerp( ballPosition.y, m_demolition.CurrentPoint.buildingPart.position.y + 2.0f, m_time / timeToMove ), ball.position.z );

			yield return 0;
		}
		
		m_direction = Direction.None;
		trackAnimation.Stop();
		
		Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.StopEngine );	
		
		m_move = false;
	}
	
	IEnumerator DestroyAnimation()
	{
		m_destroy = true;
		
		float angle = body.localRotation.eulerAngles.z;
		Vector3 ballPosOrigin = ball.localPosition;
		Vector3 ballPos = ball.localPosition;
		Vector3 invBallPos = ball.localPosition;
		ballPos.x += 2.0f;
		invBallPos.x -= 2.2f;
		ballPos.z += 0.6f;
		
		float delay = 0.25f;
		
		Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.Swing );
		
		// Wind-up: the body tilts 40 degrees while the ball first pulls back 2.2 units over a
		// quarter second, then moves to 2 units ahead of its start, and 0.6 in z, for the rest of
		// delayStepOne.
		iTween.RotateTo( body.gameObject, iTween.Hash(
			"z", angle + 40.0f,
			"time", delayStepOne,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad ) );
		
		iTween.MoveTo( ball.gameObject, iTween.Hash(
			"position", invBallPos,
			"time", delay,
			"islocal", true,
			"easetype", iTween.EaseType.linear ) );
		
		iTween.RotateTo( ball.gameObject, iTween.Hash(
			"y", 20.0f,
			"time", delay,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad ) );
		
		iTween.MoveTo( ball.gameObject, iTween.Hash(
			"position", ballPos,
			"time", delayStepOne - delay,
			"islocal", true,
			"easetype", iTween.EaseType.easeInQuad,
			"delay", delay ) );
		
		iTween.RotateTo( ball.gameObject, iTween.Hash(
			"y", -30.0f,
			"time", delayStepOne - delay,
			"islocal", true,
			"easetype", iTween.EaseType.easeInQuad,
			"delay", delay ) );
		
		yield return new WaitForSeconds( delayStepOne );
		
		angle = body.localRotation.eulerAngles.z;
		ballPos = ball.localPosition;
		ballPos.x -= 7.5f;
		ballPos.z -= 0.6f;
		
		// Strike: the body returns upright and the ball accelerates 7.5 units back in x from
		// wherever the wind-up left it.
		iTween.RotateTo( body.gameObject, iTween.Hash(
			"z", 0.0f,
			"time", delayStepTwo,
			"islocal", true,
			"easetype", iTween.EaseType.linear ) );
			
		
		iTween.MoveTo( ball.gameObject, iTween.Hash(
			"position", ballPos,
			"time", delayStepTwo,
			"islocal", true,
			"easetype", iTween.EaseType.easeInQuint ) );
			
		iTween.RotateTo( ball.gameObject, iTween.Hash(
			"y", 25.0f,
			"time", delayStepTwo,
			"islocal", true,
			"easetype", iTween.EaseType.easeInQuint ) );
		
		yield return new WaitForSeconds( delayStepTwo );
		
		// Impact comes only after both steps have waited out their durations; the shake strength
		// and hit sound follow the perfect flag.
		Camera.main.GetComponent<CameraShake>().StartShaking( m_perfectHit );
		
		if ( m_perfectHit )
		{
			Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.HitBig );
		}
		else
		{
			Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.HitSmall );
		}
		
		Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.StopEngine );
		
		DemolitionSpawn currentSpawn = m_demolition.CurrentPoint.buildingPart.gameObject.GetComponent<DemolitionSpawn>();
		currentSpawn.DestroyBuildingPart( m_perfectHit );
		
		// Elastic return to the local position captured before the swing.
		iTween.MoveTo( ball.gameObject, iTween.Hash(
			"position", ballPosOrigin,
			"time", delaystepThree,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutElastic ) );
		
		iTween.RotateTo( ball.gameObject, iTween.Hash(
			"y", 0,
			"time", delaystepThree,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutElastic ) );
			
		m_count = 0;
		m_time = 0.0f;
		
		yield return new WaitForSeconds( 1.0f );
		
		Vector3 bounce = ballPosOrigin;
		bounce.y += 2;

		// The spawn point itself is removed a second after the part was told to break.
		Destroy( m_demolition.CurrentPoint.gameObject );
		
		StartCoroutine("MoveToOrigin");
		
		// Cleared right after the return trip starts. MoveToOrigin never sets m_move, so neither
		// IsOnMove nor IsOnDestroy reports that trip.
		m_destroy = false;
	}
	
	IEnumerator MoveToOrigin()
	{
		m_direction = ( transform.position.x > xOrigin ) ? Direction.Left : Direction.Right;
		trackAnimation[ "Take 001" ].speed = (transform.position.x > xOrigin) ? -1.0f : 1.0f;
		trackAnimation.Play();
		
		float dist = Mathf.Abs( xOrigin - transform.position.x );
		float timeToMove = dist * delayMovement;
		if ( transform.position.x > xOrigin )
		{
			Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.MoveBackward );	
		}
		else
		{
			Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.MoveForward );	
		}
		
		m_time = 0.0f;
		Vector3 pos = transform.position;
		while ( m_time < timeToMove )
		{
			m_time += Time.deltaTime;
			transform.position = Vector3.Lerp( pos, new Vector3( xOrigin, pos.y, pos.z ), m_time / timeToMove );
		
			yield return 0;
		}
		
		m_direction = Direction.None;
		trackAnimation.Stop();
		
		Messenger<DemolitionAudio.AudioDemolition>.Broadcast( "Audio", DemolitionAudio.AudioDemolition.StopEngine );	
	}

}
