using UnityEngine;

/// <summary>
/// Scales the particle systems under it (their emission) by a factor of what they were set to, so that a fire can grow and die down.
/// </summary>
public class ScaleParticleSystem : MonoBehaviour
{
	ParticleSystem[] m_systems;
	float[] m_emissionRates;

	void Awake()
	{
		m_systems = GetComponentsInChildren<ParticleSystem>(true);
		m_emissionRates = new float[m_systems.Length];
		for (int i = 0; i < m_systems.Length; i++)
		{
			m_emissionRates[i] = m_systems[i].emissionRate;
		}
	}

	public void Scale(float scale)
	{
		for (int i = 0; i < m_systems.Length; i++)
		{
			m_systems[i].emissionRate = m_emissionRates[i] * scale;
		}
	}
}
