using UnityEngine;

/// <summary>
/// Light air meter.
/// </summary>
[RequireComponent(typeof(Light))]
public class LightAirMeter : MonoBehaviour
{
	/// <summary>
	/// Air meter.
	/// </summary>
	AirMeterUI m_airMeter;	
	
	/// <summary>
	/// Light
	/// </summary>
	Light light;
	
	/// <summary>
	/// Time.
	/// </summary>
	float m_time;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Get air meter
		m_airMeter = FindObjectOfType(typeof(AirMeterUI)) as AirMeterUI;
		// RequireComponent guarantees this Light. An AirMeterUI must also be in the scene for
		// Update.
		light = GetComponent<Light>();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Light color
		light.color = m_airMeter.bar.color;
		
		// Range speed
		var _rangeSpeed = 1f;
		
		// Below 0.3 the pulse doubles, and at 0.15 or less it triples. A fill of exactly 0.3 keeps
		// speed 1. The range ping-pongs from 0.5 to 1.5, with a period of 2 s at speed 1.
		if (m_airMeter.bar.fillAmount > 0.15f && m_airMeter.bar.fillAmount < 0.3f)
			_rangeSpeed = 2f;
		else if (m_airMeter.bar.fillAmount <= 0.15f)
			_rangeSpeed = 3f;
		
		// Ping pong range
		light.range = Mathf.PingPong(Time.time * _rangeSpeed, 1f) + 0.5f;
	}
}
