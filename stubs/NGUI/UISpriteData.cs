// Replacement of NGUI's UISpriteData (outside code, not served by any registry): called members only; a blank placeholder of a sprite in an atlas.
using System;

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
}
