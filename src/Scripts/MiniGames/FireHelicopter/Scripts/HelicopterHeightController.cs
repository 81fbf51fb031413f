/*
 * Keeps the helicopter at the height it started at, except near HelicopterPlateau objects, where
 * it moves to the plateau's height. Plateaus are collected once in Start, so ones created later
 * are ignored.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
	public class HelicopterHeightController : MonoBehaviour 
	{
		float					 			m_startHeight;
        HelicopterPlateau[]                 m_plateaus;

		void Start() 
		{
			m_startHeight = transform.position.y;
            m_plateaus = FindObjectsOfType<HelicopterPlateau>();
		}
		
		void Update() 
		{
            Vector3 p = transform.position;
            p.y = 0;
            float desiredHeight = m_startHeight;

            // Distance is measured in the horizontal plane only. When plateaus overlap, the last
            // one in range in the array decides the height.
            for (int i = 0; i < m_plateaus.Length; i++)
            {
                Vector3 pp = m_plateaus[i].transform.position;
                pp.y = 0;
                float d = Vector3.Distance(p, pp);
                if (d <= m_plateaus[i].RampRadius)
                {
                    if (d <= m_plateaus[i].Radius)
                    {
                        desiredHeight = m_plateaus[i].transform.position.y;
                    }
                    else
                    {
                        // Worked example: with Radius 2, RampRadius 3 and d 2.5, lerp is 0.5.
                        // EaseOutCubic reshapes that value before blending from the plateau height
                        // toward the start height.
                        float lerp = (d - m_plateaus[i].Radius) / (m_plateaus[i].RampRadius - m_plateaus[i].Radius);
                        float slerp = Torvavo.Interpolate.Ease(lerp, Torvavo.Interpolate.EaseType.EaseOutCubic);
                        desiredHeight = Mathf.Lerp(m_plateaus[i].transform.position.y, m_startHeight, slerp);
                    }
                }
            }
            
            // Each frame only y moves, covering 10 * deltaTime of the remaining gap.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, desiredHeight, transform.position.z), 10 * Time.deltaTime);
        }
	}
}
