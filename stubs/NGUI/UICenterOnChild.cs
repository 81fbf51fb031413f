// Replacement of NGUI's UICenterOnChild (outside code, not served by any registry): called members only.
// Recenter picks the active child nearest the panel's view center and springs the panel to it (onFinished when there); CenterOn centers a given child.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	public void Recenter()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		Transform panelTrans = panel != null ? panel.transform : null;
		Vector3 center = panelTrans != null ? panelTrans.TransformPoint(panel.clipOffset.x, panel.clipOffset.y, 0f) : transform.position;
		float min = float.MaxValue;
		Transform closest = null;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float sqr = (t.position - center).sqrMagnitude;
			if (sqr < min)
			{
				min = sqr;
				closest = t;
			}
		}
		CenterOn(closest, panel, center);
	}

	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		Transform panelTrans = panel != null ? panel.transform : null;
		CenterOn(target, panel, panelTrans != null ? panelTrans.TransformPoint(panel.clipOffset.x, panel.clipOffset.y, 0f) : transform.position);
	}

	void CenterOn(Transform target, UIPanel panel, Vector3 center)
	{
		mCenteredObject = target != null ? target.gameObject : null;
		if (target == null) return;
		if (panel == null)
		{
			if (onFinished != null) onFinished();
			return;
		}
		Transform panelTrans = panel.transform;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(center);
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
