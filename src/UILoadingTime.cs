/*
 * Shows a time value as mm:ss on the attached UILabel and rewrites it every five seconds from
 * whatever SetTime last stored (by default 1800 seconds, shown as 30:00). The label is disabled in
 * Awake and is not enabled again in this class.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UILoadingTime : MonoBehaviour {
    UILabel m_label;
    float m_time = 1800f;

    void Awake() {
        m_label = GetComponent<UILabel>();

        if (m_label != null) {
            m_label.enabled = false;
        }
    }

    void Start() {
        StartCoroutine("LoadingTime");
    }

    public void SetTime (float sec) {
        m_time = sec;
    }

    private IEnumerator LoadingTime () {
        while (m_label != null) {
            m_label.text = SecondsToString(m_time);
            yield return new WaitForSeconds(5.0f);
        }
        yield return 0;
    }
    
    /// <summary>
    /// Negative input shows 00:00. Input of 125.7 gives 2 minutes and 5 seconds, shown as "02:05".
    /// Minutes are not capped, so 6000 gives "100:00".
    /// </summary>
    public static string SecondsToString (float sec) {
        if (sec < 0.0f) sec = 0.0f;
        int minutes = (int)(sec / 60.0f);
        int seconds = (int)(sec % 60.0f);

        if (minutes < 0) minutes = 0;
        if (seconds < 0) seconds = 0;
        
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
