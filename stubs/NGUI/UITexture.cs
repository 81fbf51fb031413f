// Replacement of NGUI's UITexture (outside code, not served by any registry): called members only; keeps its values and draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null && mTexture.width > 0 && mTexture.height > 0)
		{
			width = Mathf.RoundToInt(mTexture.width * mRect.width);
			height = Mathf.RoundToInt(mTexture.height * mRect.height);
		}
	}
}
