/*
 * Spawns numStuds copies of the prefab as children, at random local positions inside the view
 * rectangle. The rectangle is computed once in Awake at 0.9 times the camera's z.
 */
using UnityEngine;

public class StudsDispatcher : MonoBehaviour {

	public int numStuds = 20;
	public GameObject prefab;
	
	private Vector3 m_bottomLeft;
	private Vector3 m_topRight;
	
	private float m_scaleFactor = 0.9f;
	
	
	void Awake()
	{
 		m_bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,0, Camera.main.transform.position.z * m_scaleFactor));
		m_topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, Camera.main.transform.position.z * m_scaleFactor));
		
			
	}
	
	
	public void Dispatch()
	{
		// Each call adds a further numStuds studs, and earlier ones are not removed.
		for(int i = 0; i < numStuds;i++)
		{

			GameObject item = Instantiate(prefab) as GameObject;
			item.transform.parent = transform;		
			
			item.transform.localPosition = new Vector3(Random.Range(m_bottomLeft.x, m_topRight.x), Random.Range(m_bottomLeft.y, m_topRight.y), 0);
			
			
		}
	}
	
	
	
}
