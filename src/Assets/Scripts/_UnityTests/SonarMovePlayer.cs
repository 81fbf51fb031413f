/*
 * Drives a rigidbody with the arrow keys. Update turns key-down and key-up events into four flags,
 * and FixedUpdate turns those flags into yaw and forward velocity.
 */
using UnityEngine;

public class SonarMovePlayer : MonoBehaviour 
{
	private bool m_turnLeft;
	private bool m_turnRight;
	private bool m_moveForward;
	private bool m_moveBackward;
	
	public float moveSpeed = 5.0f;
	public float rotationSpeed = 20;
	
	
	
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Flags are set on key-down and cleared on key-up, so a key already held when this object
		// starts isn't seen until it is pressed again.
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			m_turnLeft = true;
		}
		else if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			m_turnLeft = false;
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			m_turnRight = true;
		}
		else if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			m_turnRight = false;
		}
		
		
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			m_moveForward = true;
		}
		else if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			m_moveForward = false;
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			m_moveBackward = true;
		}
		else if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			m_moveBackward = false;
		}
		
		
	}
	
	void FixedUpdate()
	{
        float turnLeft = 0;
        float turnRight = 0;
        float backWard = 0;
        float forWard = 0;

        if(m_turnLeft){
            turnLeft = -rotationSpeed;
        }else{
            turnLeft = 0;
        }
		 
        if(m_turnRight){
            turnRight = rotationSpeed;
        }else{
            turnRight = 0; 
        }
		 
        // Opposite turn keys cancel each other, so holding both gives no rotation; as
        // angularVelocity, rotationSpeed is in radians per second.
        rigidbody.angularVelocity = new Vector3(0,turnLeft+turnRight,0);
        
        if(m_moveForward){
            forWard = moveSpeed;
        }else{
            forWard = 0;
        }
        if(m_moveBackward){
            backWard = -moveSpeed;
        }else{
            backWard = 0;
        }
        // Velocity is overwritten every step, including its vertical part. With no key held, or up
        // and down held together, the body stops at once.
        rigidbody.velocity = transform.forward * (forWard + backWard);
	}
}
