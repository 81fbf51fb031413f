/*
 * Shows the stud total of the scene's StudCounter on a UILabel, followed by "$", either jumping to
 * each new total or counting toward it over one second.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIStudCounter : MonoBehaviour {
    public bool isAnimated = false;
    StudCounter studCounter;

    UILabel m_label;
    int m_studs;
    int m_previousStuds;
    float m_time;

    void Awake() {
        m_label = GetComponent<UILabel>();

        if (null == studCounter) {
            // A StudCounter must exist in the scene, since its studs are read next without a null
            // check.
            studCounter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
        }
        
        m_studs = studCounter.studs;
        // The format groups thousands and keeps a zero, so 1234567 shows as "1,234,567$".
        m_label.text = string.Format("{0:#,###0}", m_studs) + "$";
    }

    void Update() {
        if (studCounter) {
            int studs = studCounter.studs;

            if (isAnimated) {
                // Restart
                if (m_studs != studs) {
                    // Each new total restarts the count from the last target, not from the value
                    // on screen.
                    m_previousStuds = m_studs;
                    m_time = 0;
                }

                m_studs = studs;

                if (m_previousStuds != m_studs) {
                    // After 0.5 seconds, a change from 100 to 200 shows 150.
                    m_time = Mathf.Clamp(m_time + Time.deltaTime, 0.0f, 1.0f);
                    m_label.text = string.Format("{0:#,###0}", (int)Mathf.Lerp((float)m_previousStuds, (float)m_studs, m_time / 1.0f)) + "$";
                }
            } else {
                if (m_studs != studs) {
                    m_previousStuds = m_studs;
                    m_studs = studs;
                    m_label.text = string.Format("{0:#,###0}", m_studs) + "$";
                }
            }
        }
    }
}
