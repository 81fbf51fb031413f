using UnityEngine;
using System.Collections;
using Lorrorio.Core;

/// <summary>
/// Deep sea shark.
/// </summary>
public class DeepSeaShark : MonoBehaviour 
{	
	/// <summary>
	/// Shark Model.
	/// </summary>
	public GameObject sharkModel;
	
	/// <summary>
	/// The easing function.
	/// </summary>
	public Lorrorio.Core.Interpolate.Function ease;
	
	/// <summary>
	/// The easing interpolation type.
	/// </summary>
	public Lorrorio.Core.Interpolate.EaseType easeType = Interpolate.EaseType.EaseOutQuad;	
	
	/// <summary>
	/// Fleeing distance.
	/// </summary>
	public float fleeingDistance = 100f;
	
	/// <summary>
	/// Initial rotation around the Y axis.
	/// </summary>
	private float m_rotationX;
	
	/// <summary>
	/// Circling speed.
	/// </summary>
	private float m_speed;	
	
	/// <summary>
	/// Circling direction.
	/// </summary>
	private int m_direction;	
	
	/// <summary>
	/// Gets or sets the player.
	/// </summary>
	private GameObject m_player;
	
	/// <summary>
	/// Gets or sets the radius.
	/// </summary>
	private float m_radius = 50f;
	
	/// <summary>
	/// Gets or sets the state.
	/// </summary>
	private State m_state;
	
	/// <summary>
	/// Rotation.
	/// </summary>
	private Vector3 m_rotation = new Vector3();
	
	/// <summary>
	/// Gets or sets a value indicating whether a <see cref="State"/> change is on hold.
	/// </summary>
	private bool m_check = false;	
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance can update.
	/// </summary>
	private bool m_update = false;
	
	/// <summary>
	/// States of the shark.
	/// </summary>
	public enum State
	{
		Idle,
		Flee,
		Seek
	}	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		// Get the player
		m_player = GameObject.FindGameObjectWithTag("Player");
		
		// Initializing easing type
		ease = Interpolate.Ease(easeType);
	}
	
	/// <summary>
	/// Idle or idling state.
	/// </summary>
	public void Idle()
	{		
		// Orbits the parent by m_speed degrees each frame. This is not scaled by deltaTime, and
		// m_direction sets clockwise or counterclockwise.
		transform.RotateAround(transform.parent.position, Vector3.up, m_speed * m_direction);						
		// Cross(radial, up) gives (-z, 0, x), a horizontal tangent whatever the heights are.
		// Flipping by m_direction makes the shark face along its orbit.
		transform.rotation = Quaternion.Slerp(
			transform.rotation, 
			Quaternion.LookRotation(Vector3.Cross(transform.position - 
				new Vector3(transform.parent.position.x, 0, transform.parent.position.z), 
				Vector3.up) * m_direction * -1),
			Time.deltaTime * 5f);			
	}
	
	/// <summary>
	/// Ons the shark fleeing.
	/// </summary>
	/// <param name='pDirection'>
	/// P direction.
	/// </param>
	void OnSharkFleeing(Vector3 pDirection)
	{				
		var _dir = new Vector3(pDirection.x, 0, pDirection.z);
		var _cross = Vector3.Cross(_dir, Vector3.up);
		// The sign of this dot product picks the side of the player's path the shark is already
		// on, so it veers away rather than across. Mathf.Sign(0) is 1.
		var _dot = Vector3.Dot((transform.position - m_player.transform.position).normalized, _cross.normalized);
		var _newDir = (_cross.normalized) * Mathf.Sign(_dot);
		
		transform.rotation = Quaternion.Slerp(transform.rotation, 
			Quaternion.LookRotation(_newDir.normalized), Time.deltaTime * 5f);						
		transform.position += transform.forward * 
			ease(0f, 20f, 1.5f, Time.deltaTime) * Time.deltaTime * 2f;		
	}
	
	/// <summary>
	/// Ons the shark seek.
	/// </summary>
	void OnSharkSeek()
	{
		// The direction back to the parent is flattened so seeking only turns the shark
		// horizontally.
		var _dir = new Vector3(transform.parent.transform.position.x, 0, 
			transform.parent.transform.position.z) - new Vector3(transform.position.x, 0, transform.position.z);
		
		transform.rotation = Quaternion.Slerp(
			transform.rotation, Quaternion.LookRotation(_dir.normalized), Time.deltaTime * 5f);
		
		transform.position += transform.forward * 
			ease(0f, 10f, 1.5f, Time.deltaTime) * Time.deltaTime * 2f;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if (m_update)
		{
			if (m_player != null)
			{				
				// Starts from the current state so that a null player leaves the state unchanged.
				var _state = m_state;
				var _distf = (transform.position - m_player.transform.position).magnitude;
				
				// Fleeing wins over every other state. Otherwise the shark seeks back once it is
				// farther than m_radius from the parent, and idles while inside that radius.
				if (_distf < fleeingDistance)
					_state = State.Flee;
				else
				{
					if (((transform.parent.transform.position - transform.position).magnitude) > m_radius)
						_state = State.Seek;	
					else
						_state = State.Idle;
				}
				
				// SetState ignores the request for 2 seconds after each change, so a shark near a
				// boundary cannot flicker between states.
				SetState(_state);
			}
						
			// Runs even without a player. Flee can only be entered inside the null check above, so
			// the Flee branch always has a player.
			Progress();						
		}
	}
	
	/// <summary>
	/// On Progress.
	/// </summary>
	private void Progress()
	{
		switch(m_state)
		{
		case State.Idle:
			Idle();break;
		case State.Flee:
			OnSharkFleeing(m_player.transform.forward);break;
		case State.Seek:
			OnSharkSeek();break;			
		}
	}
	
	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name='state'>
	/// State.
	/// </param>
	private void SetState(State state)
	{
		if (m_state != state && !m_check)
		{
			m_state = state;
			StartCoroutine("WaitForChangeState");
		}
	}
	
	/// <summary>
	/// Waits for change state.
	/// </summary>
	/// <returns>
	/// The for change state.
	/// </returns>
	private IEnumerator WaitForChangeState()
	{
		var _delay = 2f;
		m_check = true;				
		
		yield return new WaitForSeconds(_delay);
		
		m_check = false;			
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		// Pairs with the AddListener in Init so a destroyed shark stops receiving broadcasts.
		Messenger<Vector3>.RemoveListener("SHARKS_FLEEING", OnSharkFleeing);		
	}

	/// <summary>
	/// Init the specified pRadius, pSpeed and pYPos.
	/// </summary>
	/// <param name='pRadius'>
	/// P radius.
	/// </param>
	/// <param name='pSpeed'>
	/// P speed.
	/// </param>
	/// <param name='pYPos'>
	/// P y position.
	/// </param>
	public void Init(float pRadius, float pSpeed, float pYPos)
	{
		// Listeners
		Messenger<Vector3>.AddListener("SHARKS_FLEEING", OnSharkFleeing);
		
		m_speed = pSpeed;
		m_rotationX = Random.Range(0f, (float)System.Math.PI * 2f);
		// This is -1 or 1. It sets both the orbit sense in Idle and the side of the parent the
		// shark starts on.
		m_direction = UnityEngine.Random.Range(0f, 1f) > 0.5f ? -1 : 1;
		m_rotation.x = 0;
		m_rotation.y = m_rotationX;
		m_rotation.z = 0;
		
		transform.localPosition = new Vector3(
			m_direction < 0 ? pRadius : -pRadius, pYPos, 0);			
		transform.localRotation = Quaternion.Euler(m_rotation);
		
		// This includes the height offset. With an unscaled parent, pRadius 4 and pYPos 10, it is
		// sqrt(16+100)+4, about 14.8.
		m_radius = (transform.parent.transform.position - transform.position).magnitude + pRadius;
		
		// Init runs from SharkBunch.Awake before this shark's Start. Start still sets m_player and
		// ease before the first Update uses them.
		m_update = true;
	}
}
