using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Physics submarine.
/// </summary>
public class PhysicSubmarine : PhysicsVehicleBase 
{	
	/// <summary>
	/// The engines.
	/// </summary>
	public Transform[] engines;
	
	/// <summary>
	/// The particles.
	/// </summary>
	public ParticleSystem[] particles;
	
	/// <summary>
	/// The submarine model.
	/// </summary>
	public Transform submarineModel;
	
	/// <summary>
	/// The smooth turn.
	/// </summary>
	public float smoothTurn = 30f;
	
	/// <summary>
	/// The smooth steer force.
	/// </summary>
	public float smoothSteerForce = 5f;
	
	/// <summary>
	/// The allow altitude.
	/// </summary>
	public Vector2 minMaxAltitude = new Vector2(0f, 100f);

	/// <summary>
	/// The max speed.
	/// </summary>
	public float maxSpeed = 50f;
	
	/// <summary>
	/// The turn.
	/// </summary>
	public float m_turn = 0f;
	
	/// <summary>
	/// The up and down.
	/// </summary>
	public float m_upAndDown = 0f;
	
	/// <summary>
	/// The up and down angle.
	/// </summary>
	public float upDownAngle = 30f;
	
	/// <summary>
	/// The reverse duration.
	/// </summary>
	public float reverseDuration = 3f;
	
	/// <summary>
	/// The rotation to forward.
	/// </summary>
	public float rotationToForward = 1.5f;
	
	/// <summary>
	/// State of the rotation.
	/// </summary>
	public enum RotationState
	{
		Idle,
		Reverse,
		Rotation,
		PositionAndOrientation
	}
	
	/// <summary>
	/// Gets or sets the state of the rotation.
	/// </summary>
	/// <value>
	/// The state of the rotation.
	/// </value>
	private RotationState m_state;		
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="PhysicSubmarine"/> is jump.
	/// </summary>
	/// <value>
	/// <c>true</c> if jump; otherwise, <c>false</c>.
	/// </value>
	private bool m_jump;
	
	/// <summary>
	/// Gets or sets the max speed.
	/// </summary>
	/// <value>
	/// The max speed.
	/// </value>
	private float m_maxSpeed;

	/// <summary>
	/// Control to do things on Update.
	/// </summary>
	/// <value>
	/// The time.
	/// </value>
	private float m_time;
	
	/// <summary>
	/// Gets or sets the slow down time.
	/// </summary>
	/// <value>
	/// The slow down time.
	/// </value>
	private float m_slowDownTime;
	
	/// <summary>
	/// Control to do things on FixedUpdate.
	/// </summary>
	/// <value>
	/// The on rotation.
	/// </value>
	private bool m_onRotation = false;
	
	/// <summary>
	/// Gets or sets a value indicating whether on slow down.
	/// </summary>
	/// <value>
	/// <c>true</c> if on slow down; otherwise, <c>false</c>.
	/// </value>
	private bool m_onSlowDown = false;
	
	/// <summary>
	/// Gets or sets a value indicating whether on rot angle.
	/// </summary>
	/// <value>
	/// <c>true</c> if on rot angle; otherwise, <c>false</c>.
	/// </value>
	private bool m_onRotAngle = false;
	
	/// <summary>
	/// The max particles.
	/// </summary>
	private int m_maxParticles;
	
	/// <summary>
	/// The m_from position.
	/// </summary>
	private Vector3 m_fromPosition;
	
	/// <summary>
	/// The m_to position.
	/// </summary>
	private Vector3 m_toPosition;
	
	/// <summary>
	/// Gets or sets the m_rotation.
	/// </summary>
	/// <value>
	/// The m_rotation.
	/// </value>
	private Quaternion m_rotation;	
	
	/// <summary>
	/// Gets or sets the m_ini turn.
	/// </summary>
	/// <value>
	/// The m_ini turn.
	/// </value>
	private float m_iniTurn;
	
	/// <summary>
	/// Gets or sets to forward.
	/// </summary>
	/// <value>
	/// To forward.
	/// </value>
	private Vector3 toForward;
	
	/// <summary>
	/// Gets or sets from forward.
	/// </summary>
	/// <value>
	/// From forward.
	/// </value>
	private Vector3 fromForward;
	
	/// <summary>
	/// Input Manager.
	/// </summary>
	private InputManager m_input;
	
	/// <summary>
	/// Gets or sets the vehicle boost.
	/// </summary>
	/// <value>
	/// The vehicle boost.
	/// </value>
	private PhysicsVehicleBoost m_vehicleBoost;
	
	/// <summary>
	/// Gets or sets a value indicating whether enable input
	/// </summary>
	private bool m_inputEnabled = true;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="PhysicSubmarine"/> can update.
	/// </summary>
	/// <value>
	/// <c>true</c> if can update; otherwise, <c>false</c>.
	/// </value>
	private bool m_update = true;
	
	/// <summary>
	/// Gets or sets a value indicating whether input is enable.
	/// </summary>
	/// <value>
	/// <c>true</c> if  input is enable; otherwise, <c>false</c>.
	/// </value>
	public bool InputEnable
	{
		set { m_inputEnabled = value; }
		get { return m_inputEnabled; }
	}
	
	/// <summary>
	/// Gets the max speed.
	/// </summary>
	/// <value>
	/// The max speed.
	/// </value>
	public float MaxSpeed
	{
		get { return m_maxSpeed; }
	}
	
	/// <summary>
	/// Gets the state.
	/// </summary>
	/// <value>
	/// The state.
	/// </value>
	public RotationState State
	{
		get { return m_state; }
	}
	
	/// <summary>
	/// On slow down.
	/// </summary>
	public void OnSlowDown(float duration, float reachSpeed)
	{
		// A request made while a slow-down runs is dropped, not queued or extended.
		if (!m_onSlowDown)
			StartCoroutine("SlowDown", new Vector2(duration, reachSpeed));
	}
	
	/// <summary>
	/// Raises the rotation angle.
	/// </summary>
	/// <param name='forward'>
	/// Forward.
	/// </param>
	public void OnRotationAngle(Vector3 forward)
	{
		// Requests during a scripted turn are dropped, and toForward is kept.
		if (!m_onRotation)
		{
			toForward = forward;
			
			SetState(RotationState.Rotation);
		}
	}
	
	/// <summary>
	/// Raises the position and orientation event.
	/// </summary>
	/// <param name='to'>
	/// To.
	/// </param>
	/// <param name='forward'>
	/// Forward.
	/// </param>
	public void OnPositionAndOrientation(Vector3 to, Vector3 forward)
	{
		if (!m_onRotation)
		{
			toForward = forward;
			m_toPosition = to;
			
			SetState(RotationState.PositionAndOrientation);
		}
	}
	
	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake()
	{		
		// If we are no have a center of mass, let's get it
		if (centerOfMass == null)
		{
			// Without an assigned centre of mass, a child named CenterOfMass must exist.
			centerOfMass = transform.FindChild("CenterOfMass");
			rigidbody.centerOfMass = centerOfMass.localPosition;
		}

		m_vehicleBoost = GetComponent<PhysicsVehicleBoost>();
		m_input = GetComponent<InputManager>();		
		// Keeps the inspector maxSpeed. maxSpeed becomes the live cap that slow-downs lower and
		// FixedUpdate eases back toward this value.
		m_maxSpeed = maxSpeed;
		// particles[0] must exist. Both engines use its maximum as their full emission rate.
		m_maxParticles = particles[0].maxParticles;
		// Physics never rotates the body. FixedUpdate sets the orientation directly.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		
		Messenger.AddListener("SubRotation", OnRotation);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		Messenger.RemoveListener("SubRotation", OnRotation);
	}
	
	/// <summary>
	/// Raises the fixed update event.
	/// </summary>
	void FixedUpdate () 
	{		
		// Runs before the m_update check, so scripted turns keep advancing after Stop.
		Progress();
		
		if (m_update)
		{					
			if (m_inputEnabled && m_input != null)
			{
				if (!m_onRotation)
				{
					if (Mathf.Abs(m_input.GetHorizontalInput()) > 0)
						m_turn += m_input.GetHorizontalInput() * Time.fixedDeltaTime * smoothTurn;
					
					// Resets at a full turn, which is the same heading.
					if (m_turn >= 360 || m_turn <= -360)
						m_turn = 0f;
					
					if (Mathf.Abs(m_input.GetVerticalInput()) > 0)
						m_upAndDown += m_input.GetVerticalInput() * Time.fixedDeltaTime * smoothTurn;	
					else
						m_upAndDown = Mathf.Lerp(m_upAndDown, 0, Time.fixedDeltaTime * smoothSteerForce);
					
					m_upAndDown = Mathf.Clamp(m_upAndDown, -upDownAngle, upDownAngle);
				}
				
				if (!m_onSlowDown)
					maxSpeed = Mathf.Lerp(maxSpeed, m_maxSpeed, Time.fixedDeltaTime);
			}
			
			// While a scripted rotation owns the orientation, steering is not applied. Reverse
			// does not set this flag and steers through m_turn instead.
			if (!m_onRotAngle)
			{
				var _rotation = Quaternion.AngleAxis(m_turn, Vector3.up) * 
					Quaternion.AngleAxis(-m_upAndDown, Vector3.right);
					// Drops any roll from the combined yaw and pitch.
					_rotation = Quaternion.Euler(_rotation.eulerAngles.x, _rotation.eulerAngles.y, 0f);
				
				transform.rotation = _rotation;
			}
						
			transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
			transform.position = new Vector3(rigidbody.position.x, 
				Mathf.Clamp(transform.position.y, minMaxAltitude.x, minMaxAltitude.y), transform.position.z);
			
			// There is no thrust while a scripted turn runs.
			if (!m_onRotation)
				rigidbody.AddForce(transform.forward * rigidbody.mass * enginePower * forceMultiplier * Time.fixedDeltaTime);
			
			// Caps the speed and keeps the direction. A zero velocity normalizes to zero and stays
			// zero.
			rigidbody.velocity = rigidbody.velocity.normalized * Mathf.Clamp(rigidbody.velocity.magnitude, 0, maxSpeed);
		}		
	}
	
	/// <summary>
	/// Progress this instance.
	/// </summary>
	void Progress()
	{
		switch(m_state)
		{
		case RotationState.Reverse:
			ReverseDirection();break;
		case RotationState.Rotation:
			RotationToForward();break;
		case RotationState.PositionAndOrientation:
			ToPositionAndOrienation();break;
		};
	}
	
	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name='state'>
	/// State.
	/// </param>
	void SetState(RotationState state)
	{
		// Changes are refused mid-turn. Completion code clears m_onRotation before it asks for
		// Idle.
		if (m_state != state && !m_onRotation)
		{
			m_state = state;			
		}
	}	
	
	/// <summary>
	/// Positions and orienation.
	/// </summary>
	void ToPositionAndOrienation()
	{
		// The first call of a turn captures the start state. Later calls only advance it.
		if (!m_onRotation)
		{
			if (!rigidbody.isKinematic)
				rigidbody.velocity = rigidbody.velocity.normalized * 0;
			
			m_time = 0f;			
			m_onRotation = true;
			m_onRotAngle = true;
			m_fromPosition = transform.position;
			m_rotation = transform.rotation;
		}
		
		// The clamp pins m_time to exactly the duration, so the ratio reaches exactly 1 and the
		// completion test fires.
		m_time = Mathf.Clamp(m_time + Time.fixedDeltaTime, 0, rotationToForward);

		transform.rotation = Quaternion.Slerp(m_rotation, Quaternion.LookRotation(
			new Vector3(toForward.x, 0f, toForward.z)), m_time / rotationToForward);
		transform.position = Vector3.Lerp(m_fromPosition, m_toPosition, m_time / 1);
		
		if (m_time / rotationToForward == 1)
		{
			// Hands the final heading back to steering so the hull does not snap back when
			// m_onRotAngle clears.
			m_turn = transform.rotation.eulerAngles.y;
			m_upAndDown = 0f;			
			m_onRotAngle = false;			
			m_onRotation = false;
			
			SetState(RotationState.Idle);
		}	
	}
	
	/// <summary>
	/// Reverses the direction.
	/// </summary>
	void ReverseDirection()
	{
		if (!m_onRotation) 
		{					
			rigidbody.velocity = rigidbody.velocity.normalized * 0;				
			m_time = 0f;
			m_iniTurn = transform.rotation.eulerAngles.y;
			m_onRotation = true;
		}
		
		m_time = Mathf.Clamp(m_time + Time.fixedDeltaTime, 0, reverseDuration);					
		
		var _turn = 0f;
				
		// Targets the opposite heading: 270 gives 90 and 90 gives 270. Lerping m_turn turns the
		// hull through 180°.
		if (m_iniTurn > 180f){
			_turn = m_iniTurn - 180f;
			if (_turn < 0f) _turn += 360f;
			m_turn = Mathf.Lerp(m_iniTurn, _turn, m_time/reverseDuration);
		}
		else 
		{
			_turn = m_iniTurn + 180f;
			if (_turn > 360f) _turn -= 360f;
			m_turn = Mathf.Lerp(m_iniTurn, _turn, m_time/reverseDuration);
		}
		
		// Same rule as the clamp above: the ratio lands on exactly 1.
		if (m_time/reverseDuration == 1) 
		{
			rigidbody.velocity = Vector3.forward * 0;
			m_onRotation = false;
			
			SetState(RotationState.Idle);
		}
	}
	
	/// <summary>
	/// Rotations to forward.
	/// </summary>
	void RotationToForward()
	{
		if (!m_onRotation)
		{
			m_onRotation = true;
			m_onRotAngle = true;
			m_time = 0f;
			fromForward = new Vector3(transform.forward.x, 0f, transform.forward.z);
		}
		
		m_time = Mathf.Clamp(m_time + Time.fixedDeltaTime, 0, rotationToForward);
		// Slerps from the current rotation with a growing t, so it closes in faster than linearly.
		transform.rotation = Quaternion.Slerp(transform.rotation, 
			Quaternion.LookRotation(new Vector3(toForward.x, 0f, toForward.z)), m_time/rotationToForward);
		
		if (m_time/rotationToForward == 1) 
		{
			m_turn = transform.rotation.eulerAngles.y;
			m_upAndDown = 0f;			
			m_onRotAngle = false;			
			m_onRotation = false;
			
			SetState(RotationState.Idle);
			// This is the only place that undoes Stop automatically.
			Play();
		}
	}
	
	/// <summary>
	/// Raises the update event.
	/// </summary>
	void Update()
	{
		if (m_update)
		{
			if (m_input.GetKeyDown(KeyCode.Space) && !m_onRotation)
				SetState(RotationState.Reverse);	
			
			// Engine tilt is twice the hull pitch, clamped. engines[1] tilts the opposite way.
			// Indices 0 and 1 must exist in both arrays.
			engines[0].localRotation = Quaternion.Euler(Mathf.Clamp(m_upAndDown * 2, -upDownAngle, upDownAngle), engines[0].localRotation.eulerAngles.y, engines[0].localRotation.eulerAngles.z);
			
			// Negative input drops particles[0] quickly to 30%. Otherwise it recovers slowly
			// toward full.
			if (m_input.GetHorizontalInput() < 0)
				particles[0].emissionRate = (int)Mathf.Lerp(particles[0].emissionRate, m_maxParticles * 0.3f, Time.deltaTime * 10);
			else
				particles[0].emissionRate = (int)Mathf.Lerp(particles[0].emissionRate, m_maxParticles, Time.deltaTime);
			
			engines[1].localRotation = Quaternion.Euler(Mathf.Clamp(-m_upAndDown * 2, -upDownAngle, upDownAngle), engines[1].localRotation.eulerAngles.y, engines[1].localRotation.eulerAngles.z);
						
			if (m_input.GetHorizontalInput() > 0)
				particles[1].emissionRate = (int)Mathf.Lerp(particles[1].emissionRate, m_maxParticles * 0.3f, Time.deltaTime * 10);
			else
				particles[1].emissionRate = (int)Mathf.Lerp(particles[1].emissionRate, m_maxParticles, Time.deltaTime);			
		}
	}
	
	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		m_inputEnabled = false;
		m_update = false;
		rigidbody.velocity = rigidbody.velocity.normalized * 0;
		// Kinematic, so physics no longer moves it, while FixedUpdate still runs Progress.
		rigidbody.isKinematic = true;
	}
	
	/// <summary>
	/// Play this instance.
	/// </summary>
	public void Play()
	{		
		rigidbody.isKinematic = false;
		m_inputEnabled = true;
		m_update = true;		
	}
	
	/// <summary>
	/// Raises the rotation event.
	/// </summary>
	private void OnRotation()
	{
		StartCoroutine("RotationFlip");
	}		
	
	/// <summary>
	/// Slow down.
	/// </summary>
	/// <returns>
	/// The down.
	/// </returns>
	/// <param name='param'>
	/// Parameter.
	/// </param>
	private IEnumerator SlowDown(Vector2 param)
	{
		// param.x is the duration and param.y the target speed. A duration of zero or less only
		// toggles the flag.
		m_slowDownTime = 0f;
		m_onSlowDown = true;
		
		while(m_slowDownTime < param.x)
		{
			m_slowDownTime += Time.deltaTime;
			
			// maxSpeed is both the source and the result, so it nears param.y faster than linearly
			// and reaches it when t hits 1.
			maxSpeed = Mathf.Lerp(maxSpeed, param.y, m_slowDownTime/param.x);
			
			yield return 0;
		}
		
		// FixedUpdate then eases maxSpeed back toward m_maxSpeed.
		m_onSlowDown = false;
	}
	
	/// <summary>
	/// Rotations the flip.
	/// </summary>
	/// <returns>
	/// The flip.
	/// </returns>
	private IEnumerator RotationFlip()
	{
		m_time = 0f;
		
		while(m_time < 1f)
		{
			m_time += Time.deltaTime;
			// Rolls only the model child through a full turn in about one second. Lerp clamps t,
			// so it ends at 360°, which equals zero.
			submarineModel.localRotation = Quaternion.Euler(Vector3.Lerp(Vector3.zero, Vector3.forward * 360f, m_time));
			
			yield return 0;
		}
	}
}
