/*
 * Scatters part prefabs at random positions inside the camera's view rectangle. The rectangle is
 * computed once in Awake, at 0.9 times the camera's z, and Shuffle runs on partsList once there,
 * before any Dispatch.
 */
using UnityEngine;

public class SpacePartsSpawner : MonoBehaviour {
	
	public GameObject[] partsList;
	
		
	
	private Vector3 m_bottomLeft;
	private Vector3 m_topRight;
	private float m_scaleFactor = 0.9f;
	
	void Awake () {
		 m_bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,0, Camera.main.transform.position.z * m_scaleFactor));
		 m_topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, Camera.main.transform.position.z * m_scaleFactor));
		
		
		 partsList.Shuffle<GameObject>();
		
	}
	
	
	public void Dispatch(int numParts)
	{
		for(int i = 0; i < numParts;i++)
		{

			// The modulo cycles through the list. With 3 prefabs and 5 parts, the indices used are
			// 0, 1, 2, 0, 1.
			GameObject item = Instantiate(partsList[i % partsList.Length]) as GameObject;
			item.transform.parent = transform;		
			
			item.transform.localPosition = new Vector3(Random.Range(m_bottomLeft.x, m_topRight.x), Random.Range(m_bottomLeft.y, m_topRight.y), 0);
			
			
		}
	}
	
	
	
	
}
