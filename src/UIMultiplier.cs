/*
 * Keeps the label hidden until SetMultiplier is first called, then shows "X n" with n clamped to
 * 1..255, so 0 shows "X 1".
 */
using UnityEngine;

public class UIMultiplier : MonoBehaviour {
    UILabel m_label;
    public int multiplier = 1;

    void Awake() {
        m_label = GetComponent<UILabel>();
        m_label.enabled = false;
    }

    public void SetMultiplier (int amount) {
        if (m_label != null) {
            m_label.enabled = true;
            amount = Mathf.Clamp(amount, 1, 255);
            m_label.text = "X " + amount.ToString();
        }
    }
}
