using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The items placed on one building lot, as the user's data saves them: the lot's id and one item a spot.
/// </summary>
public class BuildingItemLot
{
    [XmlAttribute("lot")]
    public string lotID;

    public List<BuildingItem> items;

    public BuildingItemLot()
    {
        lotID = string.Empty;
        items = new List<BuildingItem>();
    }

    public BuildingItemLot(string lotID)
    {
        this.lotID = lotID;
        items = new List<BuildingItem>();
    }
}
