/*
 * Releases water from the WaterTank on this object while Space is held and input is enabled. It
 * drains m_drain per second and stops by itself when the tank empties. Starting and stopping send
 * "OnBeginReleaseWater" and "OnEndReleaseWater" through SendMessage, which drives the door,
 * particle and speed components. Pressing with an empty tank shows the no-water panel and plays a
 * sound once per press.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class WaterInput : MonoBehaviour
    {
        private InputManager m_input;
        private bool m_active;
        private WaterTank m_tank;

        public float m_drain = 1.0f;

        private bool m_playNoWaterSound;

        void Start()
        {
            m_input = FindObjectOfType(typeof(InputManager)) as InputManager;
            m_active = false;

            m_tank = GetComponent<WaterTank>();
        }

        void Update()
        {
            // Draining runs before the input check, so a tank that empties this frame ends the
            // release here. If the key is still held, the branch below then shows the warning in
            // the same frame. For example, m_drain 1 with the default start of 50 gives 50 seconds
            // of release.
            if (m_active)
            {
                m_tank.Remove(m_drain * Time.deltaTime);
                if(m_tank.IsEmpty())
                {
                    EndReleaseWater();
                }
            }

            if (m_input.Enabled && m_input.GetPressKey(KeyCode.Space))
            {
                if (false == m_tank.IsEmpty())
                {
                    if(false == m_active)
                        BeginReleaseWater();
                }
                else
                {
                    // This flag is re-armed only on frames without the key held, so the warning
                    // fires once per press rather than every frame.
                    if(m_playNoWaterSound == true)
                    {
                        m_playNoWaterSound = false;
                        // Calling Reset first restarts a warning that is already showing instead
                        // of letting its old timer hide it early.
                        GetComponentInChildren<UINoWater>().Reset();
                        GetComponentInChildren<UINoWater>().ShowForDuration(1.5f);
                        Messenger<FireHelicopterAudio.AudioData>.Broadcast("Audio", new FireHelicopterAudio.AudioData(FireHelicopterAudio.AudioType.NoWater, null, string.Empty));
                    }
                }
            }
            else
            { 
                if (m_active)
                {
                    EndReleaseWater();
                }
                m_playNoWaterSound = true;
            }
        }

        public void BeginReleaseWater()
        {
            // These guards make repeat calls do nothing, so each message is sent once per change
            // of state.
            if (m_active) return;

            m_active = true;
            SendMessage("OnBeginReleaseWater");
        }

        public void EndReleaseWater()
        {
            if (false == m_active) return;

            m_active = false;
            SendMessage("OnEndReleaseWater");
            // The speed is reset here as well as by OnReleaseWaterChangeSpeed.
            GetComponent<Movement>().SetSpeedMultipler(1);
        }
    }
}
