/*
 * Bobs the object up and down along a sine wave each frame, keeping local x at zero and z at minus
 * one.
 */
using UnityEngine;

public class FakeBuoyancy : MonoBehaviour {
    [SerializeField] private float m_upDownFrequency = 5.0f;
    [SerializeField] private float m_upDownRange = 0.5f;

    private float m_animationPhase;

    private void Update() {
        m_animationPhase += Time.deltaTime * m_upDownFrequency;

        // Wrapping by one full cycle keeps the phase bounded without changing its sine.
        if (m_animationPhase >= Lorrorio.Core.Math.TWO_PI) {
            m_animationPhase -= Lorrorio.Core.Math.TWO_PI;
        }

        transform.localPosition = new Vector3(
            0.0f,
            Mathf.Sin(m_animationPhase) * m_upDownRange,
            -1.0f);
    }
}
