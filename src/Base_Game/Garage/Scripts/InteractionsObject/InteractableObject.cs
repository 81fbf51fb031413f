/*
 * Base for garage objects driven by a position value, recording the sign of its last change.
 */
using UnityEngine;

public abstract class InteractableObject : MonoBehaviour
{
    public float position;
    public float scale = 1f;
    private float m_lastPosition = 1f;
    /// <summary>
    /// Starts at -1, so a click interaction opens an untouched object first.
    /// </summary>
    private float m_lastDirection = -1f;

	public float lastDirection
	{
		get { return m_lastDirection; }
	}

    /// <summary>
    /// Overrides must call this; a frame without change keeps the previous direction.
    /// </summary>
    protected virtual void Update()
    {
        float dt = position - m_lastPosition;
        if (dt != 0)
        {
            m_lastDirection = Mathf.Sign(dt);
        }
        m_lastPosition = position;
    }
}
