// Replacement of NGUI's UILabel (outside code, not served by any registry): called members only; keeps its values and draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] string mText = "";
	[SerializeField] Overflow mOverflow;
	[SerializeField] NGUIText.SymbolStyle mSymbols = NGUIText.SymbolStyle.Normal;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
	public NGUIText.SymbolStyle symbolStyle { get { return mSymbols; } set { mSymbols = value; } }
}
