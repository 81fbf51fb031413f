/*
 * XML-mapped vehicle custom option. CopyFrom ORs unlocked, so a merge never relocks it.
 */
using System.Xml.Serialization;

public class VehicleCustom
{
	[XmlAttribute("name")]
	public string name { get; set; }

	[XmlAttribute("cost")]
	public int cost { get; set; }

	[XmlAttribute("unlocked")]
	public bool unlocked { get; set; }

	public void CopyFrom (VehicleCustom other) {
		unlocked = unlocked || other.unlocked;
	}
}
