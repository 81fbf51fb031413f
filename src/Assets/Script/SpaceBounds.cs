/*
 * Fits four wall objects to the camera's visible area in Awake and then hides their renderers. The
 * corners come from ScreenToWorldPoint, whose z argument is the distance from the camera, here 1.1
 * times the camera's z. The left and right walls sit offset from the corner x values, and the
 * upper and lower walls sit offset from the corner y values. Each wall is stretched across 1.1
 * times the visible span.
 */
using UnityEngine;

public class SpaceBounds : MonoBehaviour {

	public Transform leftBounds;
	public Transform rightBounds;
	public Transform upperBounds;
	public Transform lowerBounds;
	
	public float offset = 5f;
	
	private Vector3 m_bottomLeft;
	private Vector3 m_topRight;
	private float m_scaleFactor = 1.1f;
	
	// Use this for initialization
	void Awake () {
		
	    m_bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,0, Camera.main.transform.position.z * m_scaleFactor));
		m_topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, Camera.main.transform.position.z * m_scaleFactor));
		
		//Resize
		leftBounds.position = new Vector3(m_bottomLeft.x + offset, 0, 0);
		// With corners (-8, -5) and (8, 5) and offset 5, the left wall sits at x = -3 with a y
		// scale of 10 * 1.1 = 11.
		leftBounds.localScale = new Vector3(1, (m_topRight.y - m_bottomLeft.y) * m_scaleFactor, 1) ;
		
		rightBounds.position = new Vector3(m_topRight.x - offset, 0, 0);
		rightBounds.localScale = new Vector3(1, (m_topRight.y - m_bottomLeft.y) * m_scaleFactor, 1) ;
		
		upperBounds.position = new Vector3(0, m_topRight.y + offset, 0);
		upperBounds.localScale = new Vector3( (m_topRight.x - m_bottomLeft.x) * m_scaleFactor,1, 1) ;
		
		lowerBounds.position = new Vector3(0, m_bottomLeft.y - offset, 0);
		lowerBounds.localScale = new Vector3((m_topRight.x - m_bottomLeft.x) * m_scaleFactor,  1, 1) ;
		
		
		//Hide
		leftBounds.gameObject.GetComponent<MeshRenderer>().enabled = false;
		rightBounds.gameObject.GetComponent<MeshRenderer>().enabled = false;
		upperBounds.gameObject.GetComponent<MeshRenderer>().enabled = false;
		lowerBounds.gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
}
