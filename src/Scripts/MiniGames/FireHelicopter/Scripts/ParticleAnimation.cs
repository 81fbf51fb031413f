/*
 * Scales child particle systems and an optional child light from m_startSize to m_endSize over
 * m_overDuration, after a wait of m_delay. The progress follows the chosen easing curve. Start
 * runs as a coroutine: it applies the start size at once, waits, then advances one step per frame.
 */
using UnityEngine;
using Torvavo;
using System.Collections;

namespace Minigame.FireHelicopter
{
    public class ParticleAnimation : MonoBehaviour {

        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float m_startSize = 1.0f;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float m_endSize;

        [SerializeField]
        private float m_overDuration = 1.0f;

        [SerializeField]
        private float m_delay;

        [SerializeField]
        private Torvavo.Interpolate.EaseType m_easeType;

        private ScaleParticleSystem[] m_particleScalers;
        private Light m_glow;
        private float m_baseLightIntensity;
	    
	    IEnumerator Start () {
            m_particleScalers = GetComponentsInChildren<ScaleParticleSystem>();
            m_glow = GetComponentInChildren<Light>();
            // The light's base intensity is read before any scaling, so its intensity is always
            // that base times the current size.
            if (m_glow)
            {
                m_baseLightIntensity = m_glow.intensity;
                m_glow.intensity = m_baseLightIntensity * m_startSize;
            }
            for (int i = 0; i < m_particleScalers.Length; i++)
            {
                m_particleScalers[i].Scale(m_startSize);
            }
            yield return new WaitForSeconds(m_delay);

            float elapsed = 0;
            Interpolate.Function f = Interpolate.Ease(m_easeType);
            // If m_overDuration is 0 or less, the loop never runs and the end size is never
            // applied.
            while (elapsed < m_overDuration)
            {
                elapsed += Time.deltaTime;
                float t = Mathf.Clamp01(elapsed / m_overDuration);
                // Clamp01 makes the last frame land exactly on t = 1 even when elapsed overshoots.
                // Worked example: start 1, end 0.2 and an eased value of 0.5 give a scale of 0.6.
                float scale = m_startSize + (m_endSize - m_startSize) * f(t);
                for (int i = 0; i < m_particleScalers.Length; i++)
                {
                    m_particleScalers[i].Scale(scale);
                }
                if (m_glow)
                {
                    m_glow.intensity = m_baseLightIntensity * scale;
                }
                yield return 0;
            }
	    }
    }
}
