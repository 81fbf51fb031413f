/*
 * Plays a build-up in which each child of root drops from its rest position plus dropOffset into
 * place, each starting delayTime after the one before. Awake snapshots the rest positions. Play
 * and PlayReversed move m_time at timeScale and call UpdatePosition, which turns m_time into every
 * child's position.
 */
using UnityEngine;
using System.Collections;

using Lorrorio.Core;

public class ConstructionAnimation : MonoBehaviour
{
	public Transform 					root;
	public bool 						playOnAwake;
	public float 						delayTime = 0.01f;
	public float 						dropTime = 0.25f;
	public float 						m_time;
	public Interpolate.EaseType			easeType;
	public Vector3 						dropOffset = new Vector3(0, 0, 50);

    public float						timeScale {
        get {
            return m_timeScale;
        }
        set {
            m_timeScale = value;
        }
    }

    /// <summary>
    /// This is the last child's start plus one drop: 20 children with delayTime 0.01 and dropTime
    /// 0.25 give 0.45 s. It is 0 when there is no root.
    /// </summary>
    public float                        Length {
        get {
            if (null == root) {
                return 0;
            }
            return root.childCount * delayTime + dropTime;
        }
    }

    void Awake()
    {
        ease = Interpolate.Ease(easeType);
        if (null == root)
        {
            return;
        }
		// Entries are indexed by child order, so UpdatePosition relies on root keeping the same
		// children in the same order.
		m_snapshot = new Vector3[root.childCount];
		int i = 0;
		foreach (Transform child in root)
		{
			m_snapshot[i] = child.localPosition;
			++i;
		}
        if (playOnAwake)
        {
            StartCoroutine("Play");
        }
    }
	
	void UpdatePosition()
    {
        m_time = Mathf.Clamp(m_time, 0, Length);
		int count = root.childCount;
		for (int i = 0; i < count; ++i)
		{
			Vector3 position0 = m_snapshot[i] + dropOffset;
			Vector3 position1 = m_snapshot[i];
			// Each child's local clock lags by its index. With m_time 0.1 and delayTime 0.01,
			// child 3 is 0.07 s into its drop. At zero or below, the child stays raised.
			float time = m_time - i * delayTime;
			Transform child =root.GetChild(i);
            if (time > 0)
            {
                if (time < 1)
                {
					child.localPosition = Vector3.Lerp(position0, position1, ease(0, 1, time, dropTime));
                }
                else
                {
					child.localPosition = position1;
                }
            }
            else
            {
				child.localPosition = position0;
            }
		}
	}

    public void Stop()
    {
        StopAllCoroutines();
    }

	public IEnumerator Play()
	{
        if (null == root)
        {
            yield break;
        }
		while (m_time < Length)
		{
			UpdatePosition();
			yield return 0;
            m_time += Time.deltaTime * m_timeScale;
		}
        UpdatePosition();
	}

	public IEnumerator PlayReversed()
	{
        if (null == root)
        {
            yield break;
        }
		while (m_time > 0)
		{
			UpdatePosition();
			yield return 0;
			m_time -= Time.deltaTime * m_timeScale;
		}
        UpdatePosition();
	}

    public void SkipToEnd()
    {
        // Only the clock moves here; positions change on the next UpdatePosition.
        m_time = Length;
    }


	private Vector3 []					m_snapshot;
    private Interpolate.Function		ease;
    private float                       m_timeScale = 1;
}
