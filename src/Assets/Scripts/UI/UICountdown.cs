/*
 * Counts down on a UILabel after a StartCountdown message or SetTime. Each frame it shows the
 * seconds rounded up and ticks a sound at each whole second. At zero it broadcasts
 * CompleteCountdown, plays the go sound and enables the joystick. The label is hidden while no
 * time remains.
 */
using UnityEngine;

public class UICountdown : MonoBehaviour
{

    private UILabel m_label;
    private EasyJoystick joystick;
    private float m_time;
    private int m_lastTime;

    private void Awake()
    {
        Messenger<float>.AddListener("StartCountdown", new Callback<float>(OnStartCountdown));
        joystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
        m_label = GetComponent<UILabel>();
    }

    private void OnDestroy()
    {
        // A new Callback built on the same method compares equal, so this removes the listener
        // added in Awake.
        Messenger<float>.RemoveListener("StartCountdown", new Callback<float>(OnStartCountdown));
    }

    public void SetTime(float time)
    {
        m_time = time;
        // The value is truncated to match the comparison in Update. SetTime(3) shows "3", ticks
        // when the time drops to 2.98 (int 2), and ticks again at 1 and 0.
        m_lastTime = (int)m_time;
    }

    private void Update()
    {
        if (null != m_label && m_time > 0f)
        {
            m_label.enabled = true;
            m_label.text = Mathf.CeilToInt(m_time).ToString();
            m_time -= Time.deltaTime;
            m_time = Mathf.Max(m_time, 0f);

            if ((int)m_time != m_lastTime)
            {
                Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.CountDown, MessengerMode.DONT_REQUIRE_LISTENER);
                m_lastTime = (int)m_time;
            }

            // The clamp above makes exactly 0 reachable. On the next frame m_time > 0 fails, so
            // completion fires only once.
            if(m_time == 0f)
            {
                Messenger.Broadcast("CompleteCountdown", MessengerMode.DONT_REQUIRE_LISTENER);
                Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.CountDownGo, MessengerMode.DONT_REQUIRE_LISTENER);

                if(joystick)
                {
                    joystick.enabled = true;
                }
            }
        }
        else if (null != m_label)
        {
            m_label.enabled = false;
        }
    }

    public void OnStartCountdown(float time)
    {
        SetTime(time);
    }

}
