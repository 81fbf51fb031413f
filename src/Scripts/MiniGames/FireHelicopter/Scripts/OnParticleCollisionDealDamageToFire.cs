/*
 * Every particle collision with an object carrying Fire deals m_damage to it. Other objects are
 * ignored.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class OnParticleCollisionDealDamageToFire : MonoBehaviour
    {
        [SerializeField]
        private float   m_damage = 0.05f;

        void OnParticleCollision(GameObject other)
        {
            Fire fire = other.GetComponent<Fire>();
            if(null != fire)
            { 
                fire.TakeDamage(m_damage);
            }
        }
	}
}
