// Replacement of NGUI's UIPanel (outside code, not served by any registry): called members only; keeps its values and draws nothing.
// clipOffset is kept as in NGUI so that SpringPanel and UICenterOnChild can find the view's center.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector2 mClipOffset;
	public bool widgetsAreStatic;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	public void Refresh() { }
}
