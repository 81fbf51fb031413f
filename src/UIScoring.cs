/*
 * Shows the Scoring component's score with digit grouping, for example 12345 as "12,345". The
 * label only appears once Display is called, because Awake hides it when a Scoring exists. Because
 * m_score starts at 0, a score of 0 leaves the label text as it was.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIScoring : MonoBehaviour {
    Scoring scoring;
    UILabel m_label;
    int m_score = 0;

    void Awake() {
        m_label = GetComponent<UILabel>();

        if (null == scoring) {
            scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
        }

        if (scoring) {
            m_label.enabled = false;
        }
    }

    public void Display() {
        if (scoring) {
            m_label.enabled = true;
            int score = scoring.score;

            if (m_score != score) {
                m_score = score;
                m_label.text = string.Format("{0:#,###0}", m_score);
            }
        }
    }
}
