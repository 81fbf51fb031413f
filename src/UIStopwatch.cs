/*
 * Writes the GameTimer's remaining time to the label every frame. With animated set, the label
 * counts from the old value to the new one over one second instead of jumping.
 */
using UnityEngine;

public class UIStopwatch : MonoBehaviour {
    public bool animated = false;
    GameTimer gameTimer;

    UILabel m_label;
    float m_time;
    float m_previousTime;
    float m_currentTime;

    void Awake() {
        m_label = GetComponent<UILabel>();

        if (null == gameTimer) {
            gameTimer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
        }
    }

    void Update() {
        if (null != m_label && gameTimer != null) {
            if (animated) {
                float remaining = gameTimer.remaining;

                // Restart
                if (m_currentTime != remaining) {
                    m_previousTime = m_currentTime;
                    m_time = 0;
                }

                m_currentTime = remaining;
                m_time = Mathf.Clamp(m_time + Time.deltaTime, 0.0f, 1.0f);
                m_label.text = GameTimer.SecondsToString((int)Mathf.Lerp(m_previousTime, m_currentTime, m_time / 1.0f)); // 1.0 second to animate
            }
            else {
                m_label.text = GameTimer.SecondsToString(gameTimer.remaining);
            }
        }
    }
    
    public void SetGameTimer (GameTimer timer) {
        gameTimer = timer;
    }
}
