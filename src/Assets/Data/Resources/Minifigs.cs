/*
 * Maps the minifig catalogue XML onto plain classes for XmlSerializer. The root holds repeated
 * Minifig elements, each with a name attribute, a material, a wrapped list of accessories,
 * head/body/legs customization parts with gender attributes, and an unlocked flag. Each class has
 * a public parameterless constructor, which XmlSerializer needs to create instances while reading.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class Minifigs
{
    /// <summary>
    /// Minifig elements sit directly under the root with no wrapper, and each one becomes one array
    /// entry.
    /// </summary>
    [XmlElement("Minifig", typeof (MinifigData))]
    public MinifigData[] minifigs { get; set; }
}

public class MinifigData
{
    public MinifigData() {}
    public MinifigData(string material, AccessoryData[] accessories)
    {
        this.material = material;
        this.accessories = accessories;
    }

    [XmlAttribute("name")]
    public string name { get; set; }

    [XmlElement("Material")]
    public string material { get; set; }

    [XmlArray("Accessories"), XmlArrayItem("Accessory")]
    public AccessoryData[] accessories { get; set; }

    [XmlElement("Customization")]
    public MinifigCustomizationData customization { get; set; }

    /// <summary>
    /// An absent Unlocked element leaves this false.
    /// </summary>
    [XmlElement("Unlocked")]
    public bool unlocked { get; set; }
}

public class AccessoryData
{
    public AccessoryData() {}
    public AccessoryData(string name)
    {
        this.name = name;
    }

    [XmlAttribute("type")]
    public string type { get; set; }

    [XmlAttribute("gender")]
    public string gender { get; set; }

    [XmlText]
    public string name { get; set; }
}

public class MinifigCustomizationData
{
    public MinifigCustomizationData() {}

    [XmlElement("Head")]
    public MinifigCustomizationPart head { get; set; }

    [XmlElement("Body")]
    public MinifigCustomizationPart body { get; set; }

    [XmlElement("Legs")]
    public MinifigCustomizationPart legs { get; set; }
}

public class MinifigCustomizationPart
{
    public MinifigCustomizationPart() {}
    
    [XmlText]
    public string name { get; set; }
    
    [XmlAttribute("gender")]
    public string gender { get; set; }
}
