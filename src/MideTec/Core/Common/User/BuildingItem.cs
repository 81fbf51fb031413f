using System.Xml.Serialization;

/// <summary>
/// An item placed on a spot of a building lot, as the user's data saves it: the spot's id ("L1", "L2"...) and
/// the item's name ("Empty" when nothing stands there).
/// </summary>
public class BuildingItem
{
    public const string EMPTY = "Empty";

    [XmlAttribute("spot")]
    public string spotID;

    [XmlAttribute("name")]
    public string name;

    public BuildingItem()
    {
        spotID = string.Empty;
        name = EMPTY;
    }

    public BuildingItem(string spotID, string name)
    {
        this.spotID = spotID;
        this.name = string.IsNullOrEmpty(name) ? EMPTY : name;
    }
}
