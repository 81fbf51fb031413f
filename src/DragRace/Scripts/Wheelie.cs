/*
 * Animates the bike's wheelie with iTween. Begin tilts the object up on local x and then tweens it
 * back to level after a delay; on a perfect shift it also spins two flame objects and replays a
 * particle burst. While a wheelie is in progress, further Begin calls are ignored until
 * OnCompleteWheelie runs from the level-out tween. End cuts the current tweens and levels the bike
 * through the same callback.
 */
using UnityEngine;

public class Wheelie : MonoBehaviour {
    private bool m_started;
    public GameObject flame_A;
    public GameObject flame_B;
    public ParticleSystem particles;
    private float m_xRotation = -30f;
    private float m_upDuration = 0.6f, m_downDuration = 1.0f, m_delayDuration = 0.1f;

    private void Awake() {
        flame_A.SetActive(false);
        flame_B.SetActive(false);
    }

    public void Begin(float pRotation, float pUpTime, float pDownTime, float pDelay, bool pPerfect) {
        // m_started blocks overlapping wheelies, and it is cleared only in OnCompleteWheelie.
        if (!m_started) {
            m_xRotation = pRotation;
            m_upDuration = pUpTime;
            m_downDuration = pDownTime;
            m_delayDuration = pDelay;
            m_started = true;

            iTween.RotateTo(gameObject, iTween.Hash(
                    "x", m_xRotation, 
                    "isLocal", true, 
                    "time", m_upDuration, 
                    "easetype", iTween.EaseType.easeOutQuart, 
                    "looptype", iTween.LoopType.none
                    ));

            // The delay holds the return tween back, and its oncomplete invokes OnCompleteWheelie
            // on this object by name, so that method's name must stay as it is.
            iTween.RotateTo(gameObject, iTween.Hash(
                    "x", 0f, 
                    "isLocal", true, 
                    "time", m_downDuration, 
                    "easetype", iTween.EaseType.easeOutBounce, 
                    "looptype", iTween.LoopType.none, 
                    "delay", m_delayDuration, 
                    "oncomplete", "OnCompleteWheelie", 
                    "oncompletetarget", gameObject
                    ));

            if (pPerfect) {
                flame_A.SetActive(true);
                flame_B.SetActive(true);

                // The flame spin lasts the up time plus the delay: 0.6 + 0.1 = 0.7 s with the
                // defaults.
                iTween.RotateTo(flame_A, iTween.Hash(
					"z", 3510f, 
                    "isLocal", true, 
                    "time", m_upDuration + m_delayDuration, 
                    "easetype", iTween.EaseType.easeOutQuint
                    ));

                iTween.RotateTo(flame_B, iTween.Hash(
					"z", 3510f, 
                    "isLocal", true, 
                    "time", m_upDuration + m_delayDuration, 
                    "easetype", iTween.EaseType.easeOutQuint
                    ));
                
                // Clear drops any particles left from an earlier burst before playing again.
                particles.Clear();
                particles.Play();
            }
        }
    }

    private void OnCompleteWheelie() {
        m_started = false;

        flame_A.SetActive(false);
        flame_B.SetActive(false);
    }

    public void End() {
        // Stopping first removes the running tweens on the bike so the new return tween alone
        // drives the rotation; its callback still resets the flag and hides the flames.
        iTween.Stop(gameObject);

        iTween.RotateTo(gameObject, iTween.Hash(
                "x", 0f, 
                "isLocal", true, 
                "time", m_downDuration, 
                "easetype", iTween.EaseType.easeOutBounce, 
                "looptype", iTween.LoopType.none, 
                "oncomplete", "OnCompleteWheelie", 
                "oncompletetarget", gameObject
                ));
    }
}
