/*
 * Orbits this object around target on the horizontal plane at the given distance. It advances
 * angle by speed degrees per second and faces along the orbit.
 */
using UnityEngine;

public class CircleBehavior : MonoBehaviour
{
	public Transform target;
	
	public float angle;
	
	public float distance = 10.0f;

	public float speed = 50.0f;

	void Start()
	{
		transform.position = (target.position - transform.position).normalized * distance;
	}
	
	void Update()
	{
		if(target != null)
		{
			angle += speed * Time.deltaTime;
			
			// Only the direction from this unit-circle point to the target is used, and distance
			// sets the radius. The object therefore sits at angle + 180 degrees around the target.
			float x = target.position.x + Mathf.Cos(angle * Mathf.Deg2Rad);
				
			float z = target.position.z + Mathf.Sin(angle * Mathf.Deg2Rad);
			
			Vector3 out_	= new Vector3(x, transform.position.y, z);
			
			Vector3 forward = new Vector3(target.position.x, transform.position.y, target.position.z) - out_;
				
			Vector3 offset	= forward.normalized * distance;
			
			transform.position = (new Vector3(target.position.x, transform.position.y, target.position.z)) + offset;
	
			// Crossing with up gives a horizontal vector at right angles to the target direction,
			// which is the orbit's tangent.
			transform.forward = Vector3.Cross((target.position - out_), Vector3.up).normalized;
			
			if(angle == 360f || angle == -360f)
			{
				angle = 0f;
			}			
		}
	}
}
