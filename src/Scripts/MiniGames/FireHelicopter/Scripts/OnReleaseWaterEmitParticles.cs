/*
 * Turns emission on for every listed particle system when water release begins, and off when it
 * ends. Both handlers are reached through the same by-name messages.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class OnReleaseWaterEmitParticles : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem[] m_particles;

        void OnBeginReleaseWater()
        {
            for (int i = 0; i < m_particles.Length; i++)
            {
                m_particles[i].enableEmission = true;
            }   
        }

        void OnEndReleaseWater()
        {
            for (int i = 0; i < m_particles.Length; i++)
            {
                m_particles[i].enableEmission = false;
            }
        }
	}
}
