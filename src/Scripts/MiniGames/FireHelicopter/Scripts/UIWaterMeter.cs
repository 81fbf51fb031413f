using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class UIWaterMeter : MonoBehaviour
    {
        private WaterTank m_tank;
        private UISlider m_slider;

        void Awake()
        {
            m_tank = FindObjectOfType<WaterTank>();
            m_slider = GetComponentInChildren<UISlider>();
        }

        void Update()
        {
            // The tank is found once in Awake and its level is shown as 0 to 1.
            m_slider.value = Mathf.Clamp01(m_tank.CurrentNormalized);
        }
    }
}
