/*
 * Keeps this object floating at a set height above the ocean. OnEnable finds the Ocean-tagged
 * object, and each physics step eases y toward the water height below the object plus height.
 */
using UnityEngine;


public class AboveWaterObject : MonoBehaviour
{
	public float height;
	
	public float smooth = 3.0f;
	
	private GameObject oceanGO;

	private Ocean ocean;
	
	void OnEnable()
	{
		if(ocean == null)
		{
			oceanGO = GameObject.FindGameObjectWithTag("Ocean");
		}
		
		if(oceanGO)
		{
			ocean = oceanGO.GetComponent<Ocean>();
		}
	}
	
	void FixedUpdate()
	{
		Vector3 position = transform.position;
		
		if(oceanGO)
		{
			// With smooth 3 and a 0.02 s step, each step closes 6% of the remaining gap.
			position.y = Mathf.Lerp(position.y, height + ocean.GetWaterHeightAtLocation(position.x, position.z), Time.fixedDeltaTime * smooth);
			
			transform.position = position;
		}
	}
}
