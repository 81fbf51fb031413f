/*
 * Keeps the vehicle's light off from Awake and switches it on or off with each TurnLight message,
 * such as the ones SnowStorm broadcasts.
 */
using UnityEngine;

public class VehicleLight : MonoBehaviour
{
	public Light light;

	void Awake()
	{
		Messenger<bool>.AddListener("TurnLight", OnTurnLight);
		
		if(null == light)
		{
			light = GetComponentInChildren<Light>();
		}
		
		light.enabled = false;
	}
	
	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("TurnLight", OnTurnLight);
	}
	
	void OnTurnLight(bool e)
	{
		light.enabled = e;
	}
}
