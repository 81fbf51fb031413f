/*
 * Fills a progress bar from a runner's distance; the enum names double as the tags used to find
 * the player or enemy runner.
 */
using UnityEngine;

public class RunnerProgress : MonoBehaviour {
    public enum ProgressType {
        Player,
        Enemy
    }

    private Runner m_runner;
    private UIProgressBar m_progressBar;
    public ProgressType type;
    private float m_endTrackValue = 30f;

    private void Awake() {
        m_runner = GameObject.FindGameObjectWithTag(type.ToString()).transform
                .GetComponentInChildren<Runner>();
        m_progressBar = GetComponent<UIProgressBar>();
    }

    private void Update() {
        if (!m_runner.endOfTrack) {
            // Dividing by the track length minus 30 fills the bar before the end; a length of 1230
            // and a distance of 600 give 0.5.
            m_progressBar.value = Mathf
                .Clamp01(m_runner.totalDistance / (m_runner.track.length - m_endTrackValue));
        } else {
            m_progressBar.value = 1f;
        }
    }
}
