// Replacement of NGUI's Localization (outside code, not served by any registry): called members only.
// The project loads no localization dictionary, so a key stands for itself, as in NGUI without one.
public static class Localization
{
	public static string Get(string key) { return key; }
}
