/*
 * Sets the same object's Movement speed to m_speedMultiplier while water is released and back to 1
 * when release ends. WaterInput also resets the speed to 1 itself.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class OnReleaseWaterChangeSpeed : MonoBehaviour
    {
        [SerializeField]
        private float m_speedMultiplier = 0.5f;
        
        void OnBeginReleaseWater()
        {
            GetComponent<Movement>().SetSpeedMultipler(m_speedMultiplier);
        }

        void OnEndReleaseWater()
        {
            GetComponent<Movement>().SetSpeedMultipler(1.0f);
        }
	}
}
