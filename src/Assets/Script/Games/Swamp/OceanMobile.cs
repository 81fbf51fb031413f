/*
 * In Start, destroys its own GameObject unless the parent flag is set.
 */
using UnityEngine;

public class OceanMobile : MonoBehaviour {

	
	public GameObject prefabHigh;
	public GameObject prefabLow;
	public bool parent;
	
	
	public Vector2 farClipPlane = new Vector2(200, 350);
	
	void Awake () {
	}
	
	
	void Start()
	{
				
			if(!parent){
				
				Destroy(gameObject);
			}
	}
	
	
}
