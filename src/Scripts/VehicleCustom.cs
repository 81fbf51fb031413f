using System.Xml.Serialization;

public class VehicleCustom
{
	[XmlAttribute("name")]
	public string name { get; set; }

	[XmlAttribute("cost", typeof(int))]
	public int cost { get; set; }

	[XmlAttribute("unlocked", typeof(bool))]
	public bool unlocked { get; set; }

	public void CopyFrom (VehicleCustom other) {
		unlocked = unlocked || other.unlocked;
	}
}
