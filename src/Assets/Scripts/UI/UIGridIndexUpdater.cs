/*
 * When UICenterOnChild finishes centring, this reads the UIGridIndex of the centred child and
 * passes it to UIGridShift, so the index and arrows follow the drag. The component disables itself
 * if there is no UICenterOnChild.
 */
using UnityEngine;

public class UIGridIndexUpdater : MonoBehaviour
{

    private UICenterOnChild m_center;
    public UIGridShift gridShift;

    private void OnEnable()
    {
        m_center = gameObject.GetComponent<UICenterOnChild>();
        if (m_center == null)
        {
            enabled = false;
            return;
        }

        m_center.onFinished += new SpringPanel.OnFinished(this.OnFinished);
    }

    private void OnDestroy()
    {
        if (m_center != null)
        {
            m_center.onFinished -= new SpringPanel.OnFinished(this.OnFinished);
        }
    }

    private void OnFinished()
    {
        // Children without UIGridIndex leave the grid shift unchanged.
        UIGridIndex index = m_center.centeredObject.GetComponent<UIGridIndex>();
        if (index == null)
        {
            return;
        }

        gridShift.UpdateIndex(index.index);
    }
}
