/*
 * XML-mapped state of one vehicle: name, cost, lock and reward flags, type string and custom
 * options.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class VehicleData
{
	[XmlAttribute("name")]
	public string name { get; set; }

	[XmlAttribute("unlocked")]
	public bool unlocked { get; set; }

	[XmlAttribute("cost")]
	public int cost { get; set; }

	[XmlAttribute("reward")]
	public bool reward { get; set; }

	[XmlAttribute("type")]
	public string type { get; set; }

	[XmlArray("Customs"), XmlArrayItem("Custom", typeof(VehicleCustom))]
	public List<VehicleCustom> customs { get; set; }

	public void CopyFrom (VehicleData other)
	{
		unlocked = unlocked || other.unlocked;
		reward = reward || other.reward;
		// Customs are merged pairwise by index, up to the shorter list. A null list on either side
		// skips them, and flags are only ever ORed on.
		for (int i = 0; customs != null && other.customs != null && i < customs.Count && i < other.customs.Count; i++) {
			customs[i].CopyFrom(other.customs[i]);
		}
	}
}
