/*
 * Models a fire that shrinks as it is damaged. TakeDamage lowers health, spawns smoke and
 * throttles the extinguishing sound; at zero it spawns the out effect, notifies its parents
 * through OnFireExtinguished and destroys itself. Each frame, Update scales the glow and the
 * particle systems from the remaining health.
 */
using UnityEngine;

namespace Minigame.FireHelicopter {
    public class Fire : MonoBehaviour {
        [SerializeField] private GameObject m_smokePrefab;
        [SerializeField] private GameObject m_outPrefab;
        [SerializeField] private float m_health = 1.0f;
        [SerializeField] private int m_studValue = 10;

        private float m_startHealth;
        private ScaleParticleSystem[] m_particleScalers;
        private Light m_glow;
        private float m_startLightIntensity;
        private float m_audioCooldown;

        public int StudValue {
            get { return m_studValue; }
        }

        private void Start() {
            m_startHealth = m_health;
            m_particleScalers = GetComponentsInChildren<ScaleParticleSystem>();
            m_glow = GetComponentInChildren<Light>();
            
            // A child Light is required here; its starting intensity is the baseline that Update
            // scales.
            m_startLightIntensity = m_glow.intensity;

            foreach (ScaleParticleSystem particleScaler in m_particleScalers) {
                particleScaler.Scale(1.0f);
            }
        }

        public void TakeDamage(float amount) {
            if (m_health > 0.0f) {
                // The cooldown starts at 0, so the first hit plays the sound; later sounds wait
                // 1.5 s, which Update counts down.
                if (m_audioCooldown <= 0 ) {
                    Messenger<FireHelicopterAudio.AudioData>.Broadcast("Audio",
                                                                new FireHelicopterAudio.AudioData(FireHelicopterAudio.AudioType.Extinguishing, gameObject, string.Empty));
                    m_audioCooldown = 1.5f;
                }     
    
                // Smoke appears one unit up, offset by half of a random direction.
                Instantiate(
                    m_smokePrefab,
                    transform.position + Vector3.up + Lorrorio.Core.Math.RandomDirection() * 0.5f,
                    Quaternion.identity);

                m_health -= amount;

                if (m_health <= 0.0f) {
                    m_health = 0.0f;
                    
                    Instantiate(
                        m_outPrefab,
                        transform.position + Vector3.up,
                        Quaternion.identity);
                    
                    // Send message up to the helicopter controller telling it
                    // that fire has been extinguished so score can be
                    // calculated
                    SendMessageUpwards("OnFireExtinguished", this);
                    Destroy(gameObject);
                }
            }
        }

        private void Update() {
            m_audioCooldown -= Time.deltaTime;

            // Health maps to 0.5..1, so a burning fire stays between half and full size; a start
            // of 1 and a health of 0.4 give 0.7.
            float t = (m_health / m_startHealth) * 0.5f + 0.5f;
            
            // Only a fully extinguished fire scales to 0.
            if (m_health == 0.0f) {
                t = 0.0f;
            }

            m_glow.intensity = m_startLightIntensity * t;

            foreach (ScaleParticleSystem particleScaler in m_particleScalers) {
                particleScaler.Scale(t);
            }
        }
    }
}
