/*
 * Swings m_model open by m_openAngle about m_axis while water is being released, and back to its
 * rest rotation when release stops. The two handlers are reached by name, as WaterInput's
 * SendMessage calls do. Each frame, m_smooth * deltaTime of the remaining rotation is covered, so
 * a zero m_smooth leaves the door still.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class OnReleaseWaterAnimateDoor : MonoBehaviour
    {
	    [SerializeField]
        private Transform       m_model;
        [SerializeField]
        private Vector3         m_axis;
        [SerializeField]
        private float           m_openAngle;
        [SerializeField]
        private float           m_smooth;

        private bool            m_open;
	
        void OnBeginReleaseWater()
        {
            m_open = true;
        }

        void OnEndReleaseWater()
        {
            m_open = false;
        }

        public void Update()
        {
            if(m_open)
                m_model.localRotation = Quaternion.Slerp(m_model.localRotation, Quaternion.AngleAxis(m_openAngle, m_axis), m_smooth * Time.deltaTime);
            else
                m_model.localRotation = Quaternion.Slerp(m_model.localRotation, Quaternion.identity, m_smooth * Time.deltaTime);
        }
    }
}
