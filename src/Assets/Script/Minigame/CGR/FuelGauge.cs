using UnityEngine;

// Written for the build: the coast guard helicopter's fuel, burnt while consumption runs (CoastGuardGameController ends the level at 0);
// under warningLevel of the tank CGRAudio's fuel warning sounds.
public class FuelGauge : MonoBehaviour
{
	public float capacity = 100.0f;
	
	public float consumption = 1.0f;
	
	public float warningLevel = 0.25f;
	
	float m_fuel;
	
	bool m_consume;
	
	bool m_warning;
	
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
			
			if(m_warning != m_fuel < capacity * warningLevel)
			{
				m_warning = !m_warning;
				Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.FuelWarning, m_warning ? null : "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
}
