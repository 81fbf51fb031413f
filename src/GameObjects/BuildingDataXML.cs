/*
 * Maps the Buildings XML: a root of Building elements, each with name and unlocked attributes and
 * its price as text.
 */
using System.Xml.Serialization;

[XmlRoot("Buildings")]
public class Buildings
{
	[XmlElement("Building", typeof(BuildingData))]
	public BuildingData[] buildings { get; set; }
}

public class BuildingData
{
	[XmlAttribute("name")]
	public string name { get; set; }
	
	[XmlText(typeof(int))]
	public int price = 0;

    [XmlAttribute("unlocked")]
	public bool unlocked = true;
}
