// Replacement of NGUI's NGUIText (outside code, not served by any registry): called members only.
public static class NGUIText
{
	public enum SymbolStyle
	{
		None,
		Normal,
		Colored,
	}
}
