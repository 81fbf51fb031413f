/*
 * Refills a WaterTank at m_refillRate per second while its collider is inside this trigger, and
 * registers a water indicator for itself in Start. Only one tank is tracked at a time: a tank that
 * enters replaces the tracked one and plays the refill sound. A tank that exits clears the slot
 * only if it is the one tracked.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class WaterRefillZone : MonoBehaviour
    {
		public float			m_refillRate = 50.0f;

        private WaterTank		m_tank;

        void Start()
        {
			Messenger<GameObject, IndicatorType>.Broadcast("CreateIndicator", gameObject, IndicatorType.Water);
        }

        void OnTriggerEnter(Collider other)
        {
            WaterTank tank = other.GetComponent<WaterTank>();
            if (null != tank)
            {
                m_tank = tank;
				Messenger<FireHelicopterAudio.AudioData>.Broadcast("Audio", new FireHelicopterAudio.AudioData(FireHelicopterAudio.AudioType.Refill, null, string.Empty));
            }
        }

        void OnTriggerExit(Collider other)
        {
            WaterTank tank = other.GetComponent<WaterTank>();
            // A collider without a WaterTank yields null here. That only matches when nothing is
            // tracked, in which case the slot was already null.
            if (m_tank == tank)
            {
                m_tank = null;
            }
        }

        void Update()
        {
            if (null != m_tank)
            {
                // For example, a rate of 50 fills an empty tank to the default maximum of 100 in 2
                // seconds, and Add stops at the maximum.
                m_tank.Add(m_refillRate * Time.deltaTime);
            }
        }
    }
}
