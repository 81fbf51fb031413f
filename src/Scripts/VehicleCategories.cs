/*
 * XML root wrapper that holds the Category elements read by VehicleCategory.Load.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("Vehicles")]
public class VehicleCategories
{
	[XmlElement("Category", typeof(VehicleCategory))]
	public VehicleCategory[] vehicleCategories { get; set; }
}
