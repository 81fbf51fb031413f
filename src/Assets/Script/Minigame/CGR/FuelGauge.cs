using UnityEngine;

// Written for the build: the coast guard helicopter's fuel, burnt while consumption runs (CoastGuardGameController ends the level at 0).
public class FuelGauge : MonoBehaviour
{
	public float capacity = 100.0f;
	
	public float consumption = 1.0f;
	
	float m_fuel;
	
	bool m_consume;
	
	public float Fuel
	{
		get { return m_fuel; }
	}
	
	void Awake()
	{
		m_fuel = capacity;
	}
	
	public void RunFuelConsumption(bool run)
	{
		m_consume = run;
	}
	
	void Update()
	{
		if(m_consume)
		{
			m_fuel = Mathf.Max(m_fuel - consumption * Time.deltaTime, 0.0f);
		}
	}
}
