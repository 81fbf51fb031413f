/*
 * Shows the player's gear as current/total each frame, where the total is one more than the number
 * of track percent values; for example, four values and gear 2 read 2/5.
 */
using UnityEngine;

public class GearNumberDisplay : MonoBehaviour {
    private DragRaceBikeController m_PlayerController;
    private UILabel m_label;

    private void Start() {
        m_PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<DragRaceBikeController>();
        m_label = GetComponent<UILabel>();
    }

    private void Update() {
        m_label.text = m_PlayerController.CurrentGear.ToString() + "/" + (m_PlayerController.trackPercentValues.Length + 1).ToString();
    }
}
