/*
 * Reads the player's stud total from User every frame and shows it with digit grouping and a "$"
 * suffix. Whenever the total changes, the label blends from the old value to the new one over one
 * second.
 */
using UnityEngine;

public class UIStuds : MonoBehaviour {
    UILabel m_label;

    int m_previous;
    int m_studs;
    float m_time;

    void Awake() {
        m_label = GetComponent<UILabel>();
        m_label.symbolStyle = NGUIText.SymbolStyle.Colored;
    }

    void Start() {
        // ResizeFreely lets the label widen as the number gains digits.
        m_label.overflowMethod = UILabel.Overflow.ResizeFreely;
        m_studs = User.Instance.GetStuds();
        m_previous = m_studs;
    }

    void Update() {
        if (null != m_label) {
            int studs = User.Instance.GetStuds();

            // Restart
            if (m_studs != studs) {
                m_previous = m_studs;
                m_time = 0;
            }

            m_studs = studs;
            m_time = Mathf.Clamp(m_time + Time.deltaTime, 0.0f, 1.0f);
            m_label.text = string.Format("{0:#,###0}", (int)Mathf.Lerp((float)m_previous, (float)m_studs, m_time / 1.0f)) + "$"; // 1.0 second to animate
        }
    }
}
