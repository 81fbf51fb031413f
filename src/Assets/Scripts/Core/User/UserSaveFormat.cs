/// <summary>
/// Where and how the user's save is written: PlayerPrefs, an XML file or a JSON file.
/// </summary>
public enum UserSaveFormat
{
	Prefs,
	Xml,
	Json,
}
