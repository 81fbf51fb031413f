/*
 * Tilts this object according to where the target appears on screen, which gives a parallax
 * effect. Viewport coordinates are mapped from 0..1 to -1..1, and the tilt swings around base
 * angles of 90 and 0 by up to maxRotX and maxRotY.
 */
using UnityEngine;

public class SpaceParallax : MonoBehaviour {

	public Transform target;
	
	public float maxRotX = 5;
	public float maxRotY = 2;
	
	private float m_initRotX = 90;
	private float m_initRotY;
	
	
	// Use this for initialization
	void Awake () {
		if(target == null){
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(target != null && Camera.main != null){
			Vector3 pt = Camera.main.WorldToViewportPoint(target.position);
			float indexX = (pt.x * 2.0f) - 1f;
			float indexY = (pt.y * 2.0f) - 1f;
			
			// With the target at the top of the view, pt.y = 1 and indexY = 1, so angleX = 90 - 5
			// = 85. At the bottom it is 95.
			float angleX =  m_initRotX + maxRotX * -indexY;
			float angleY = m_initRotY + maxRotY * indexX;
			
			
			
			transform.localRotation = Quaternion.Euler(angleX, angleY, 0);
		}
		
		
	}
}
