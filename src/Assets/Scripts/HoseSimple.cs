using UnityEngine;

/// <summary>
/// The firefighter's hose: its water (the particle systems under it) flows while the player holds the button down.
/// </summary>
public class HoseSimple : MonoBehaviour
{
    private ParticleSystem[] m_water;

    void Start()
    {
        m_water = GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        bool spray = Input.GetMouseButton(0);
        foreach (ParticleSystem water in m_water)
        {
            water.enableEmission = spray;
        }
    }
}
