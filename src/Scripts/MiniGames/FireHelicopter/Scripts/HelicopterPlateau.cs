/*
 * Marks a spot whose y height HelicopterHeightController adopts within Radius, blending back out
 * to RampRadius. The blend band only exists when RampRadius is greater than Radius. Otherwise the
 * plateau height applies out to the smaller radius with no blend.
 */
using UnityEngine;



namespace Minigame.FireHelicopter
{
    public class HelicopterPlateau : MonoBehaviour
    {

        [SerializeField]
        private float m_radius = 2.0f;
        [SerializeField]
        private float m_rampRadius = 3.0f;

        public float Radius
        {
            get
            {
                return m_radius;
            }
        }

        public float RampRadius
        {
            get
            {
                return m_rampRadius;
            }
        }

        void OnDrawGizmos()
        {
            
        }
    }
}
