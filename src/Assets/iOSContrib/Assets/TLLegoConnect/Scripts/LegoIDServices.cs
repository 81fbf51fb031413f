/// <summary>
/// Stand-in for the LEGO ID services' texts of the version check: the warning title, the texts for a retired or an
/// outdated version and the button. The service is not part of this project: it gives no texts, so each is empty.
/// </summary>
public class LegoIDServices
{
    public string Warning { get { return string.Empty; } }
    public string RetiredText { get { return string.Empty; } }
    public string VersionText { get { return string.Empty; } }
    public string WarningButton { get { return string.Empty; } }
}
