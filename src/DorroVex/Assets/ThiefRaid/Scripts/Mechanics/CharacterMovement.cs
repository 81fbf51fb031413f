/*
 * Moves a CharacterController from the scene's InputManager each frame. Horizontal input turns the
 * object, and vertical input drives it forward or back when the controller is grounded, with an
 * optional jump. Gravity is then applied and the controller is moved. A separate short downward
 * raycast decides "grounded" for animation. It feeds the animator's speed and falling values and
 * starts the OnFalling coroutine. When the object is tagged Player, audio messages are broadcast
 * for running and for landing. The OnSetMovementEnabled message toggles input; while input is off,
 * only gravity moves the object.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovement : MonoBehaviour
{

	public float speed = 6.0f;
	public float turnSpeed = 180f;

	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	public bool allowJump = true;
	
	private CharacterController controller;
	private Animator animator;
	
	private Vector3 moveDirection = Vector3.zero;

	private float m_animationSpeed = 0f;
	
	private bool animationGrounded = false;

	private bool m_fallingRoutineRunning = false;

    private bool m_inputEnabled = true;

	private InputManager m_inputManager;	

	private Vector3 m_input = Vector3.zero;
    public bool inputEnabled { 
	get 
	{
		return m_inputEnabled;
	}
	set 
	{
		m_inputEnabled = value;
	}
	}
    #region MonoBehaviour

    private void Awake()
	{
		controller = GetComponent<CharacterController>();
		animator = GetComponentInChildren<Animator>();
        m_inputManager = FindObjectOfType(typeof(InputManager)) as InputManager;
	}
	
    private void OnDisable()
    {           
    	m_fallingRoutineRunning = false;
    	animator.SetFloat("angular_speed", 0);
		animator.SetFloat("speed", 0);
        animator.SetBool("jump",false);
    }

	private void Update()
	{
		
		// Input is added to m_input and reset to zero at the end of Update, so it holds only this
		// frame's values.
		m_input += new Vector3(m_inputManager.GetHorizontalInput(), 0,m_inputManager.GetVerticalInput());

		// The ray starts 0.5 above the pivot and is 1 unit long, so the object counts as grounded
		// for animation if ground lies within 0.5 below the pivot. This is separate from
		// controller.isGrounded, which governs movement.
		animationGrounded = Physics.Raycast(new Ray(transform.position+new Vector3(0,0.5f,0),Vector3.down),1);
		
		if (m_inputEnabled ) {		
			
			animator.SetBool ("jump", false);
				
			// Turn rate is input x times turnSpeed per second. Full input with the default 180
			// turns half a circle each second.
			transform.Rotate (Vector3.up, m_input.x*Time.deltaTime * turnSpeed,Space.Self);
			
			animator.SetFloat ("angular_speed", m_input.x );
			
			if (controller.isGrounded) {
				
				// Only the z input moves the object; TransformDirection turns it into world space
				// so motion follows the current facing.
				moveDirection = new Vector3 (0, 0, m_input.z);
				moveDirection = transform.TransformDirection (moveDirection);
				moveDirection *= speed;
                if(gameObject.CompareTag("Player"))
                {
                    if (moveDirection != Vector3.zero)
                    {
                        // This is broadcast on every grounded frame with movement; the "Stop"
                        // string variant is sent on every grounded frame without movement.
                        Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Running, null, MessengerMode.DONT_REQUIRE_LISTENER);
                    }
                    else
                    {
                        Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Running, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
                    }
                }
            
				if (allowJump && Input.GetButton ("Jump")) {
					animator.SetBool ("jump", true);
					moveDirection.y = jumpSpeed;
				}
			
			}
       
            if (animationGrounded)
            {
                // Animation speed is the velocity relative to `speed`, signed by how well it lines
                // up with forward. Moving straight ahead at 3 with speed 6 gives 0.5, and moving
                // backwards gives a negative value.
                m_animationSpeed = (controller.velocity.magnitude / speed) * Vector3.Dot(controller.velocity.normalized, transform.forward);
            }
            else
            {
                // Off the ground, the animation speed eases toward zero at a rate of 5 per second.
                m_animationSpeed = Mathf.Lerp(m_animationSpeed, 0, 5 * Time.deltaTime);
            }
    
			// moveDirection is rebuilt only while the controller is grounded, so in the air y
			// keeps decreasing by gravity each frame and the horizontal motion carries over.
			moveDirection.y -= gravity * Time.deltaTime;
			
			controller.Move (moveDirection * Time.deltaTime);
		}
        else
        {
            if (controller.isGrounded)
            {
                moveDirection = Vector3.zero;
            }
            else
            {
                // With input disabled, any horizontal motion is dropped, but the object still
                // falls until the controller reports grounded.
                moveDirection = new Vector3(0, moveDirection.y - gravity * Time.deltaTime, 0);
                controller.Move(moveDirection * Time.deltaTime);
            }
            m_animationSpeed = Mathf.Lerp(m_animationSpeed, 0, 5 * Time.deltaTime);
        }
		
				
		// The flag keeps more than one OnFalling coroutine from running at once.
		if(!animationGrounded && !m_fallingRoutineRunning)
		{
			m_fallingRoutineRunning = true;
			StartCoroutine("OnFalling");
		}

		animator.SetBool("falling",!animationGrounded);
		animator.SetFloat("speed",m_animationSpeed);
		
		m_input = Vector3.zero;
	}
	#endregion
    #region Messaging
		private void OnSetMovementEnabled(bool b)
		{
			m_inputEnabled = b;
		}
    #endregion	

    #region Coroutine

    /// <summary>
    /// Waits frame by frame until the raycast reports ground again, then clears the flag so a later
    /// fall can start a new coroutine.
    /// </summary>
    private IEnumerator OnFalling()
    {
        while (!animationGrounded)
        {
            yield return 0;
        }
        m_fallingRoutineRunning = false;
	if(gameObject.CompareTag("Player"))
	{
        Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.MissingADive, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
    }
    #endregion
}
