/*
 * Holds a water amount, set to m_start in Start and kept between 0 and m_max by Add and Remove.
 * CurrentNormalized reports it as a fraction; for example, 25 of 100 gives 0.25. Before Start
 * runs, the amount is 0, so IsEmpty returns true.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class WaterTank : MonoBehaviour
    {
        private float	m_current;
        [SerializeField]
        private float	m_start = 50.0f;
        [SerializeField]
        private float	m_max = 100.0f;

        public float CurrentNormalized
        {
            get
            {
                return Mathf.Clamp01(m_current / m_max);
            }
        }

        public void Start()
        {
            m_current = m_start;
        }

        public void Add(float amount)
        {
            m_current += amount;
            if (m_current > m_max) m_current = m_max;
        }

        public void Remove(float amount)
        {
            m_current -= amount;
            if (m_current < 0) m_current = 0;
        }

        public void Fill()
        {
            m_current = m_max;
        }

        public bool IsEmpty()
        {
            // An amount of exactly zero counts as empty, and Remove never lets the amount go below
            // zero.
            return m_current <= 0;
        }

        public bool IsFull()
        {
            return m_current >= m_max;
        }
    }
}
