/*
 * Reads the missions XML asset and converts each Mission element into a MissionData. Buildings and
 * minigames go into int arrays indexed by enum position. The root is "Missions", and each mission
 * holds an id attribute, Buildings/Building and Minigames/Minigame lists of name and value pairs,
 * a Minifig and a Studs element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[System.Xml.Serialization.XmlRootAttribute("Missions")]
public class XMLMissions
{
    [System.Xml.Serialization.XmlElementAttribute("Mission", typeof(XMLMission))]
    public List<XMLMission> missions = new List<XMLMission>();        
}

public class XMLMission
{
    [XmlAttribute("id")]
    public string id { get; set; }
    [System.Xml.Serialization.XmlArrayAttribute("Buildings")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Building", typeof(NameValue))]
    public List<NameValue> buildings = new List<NameValue>();
    [System.Xml.Serialization.XmlArrayAttribute("Minigames")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Minigame", typeof(NameValue))]
    public List<NameValue> minigames = new List<NameValue>();

    [XmlElement("Minifig")]
    public string minifig { get; set; }
    [XmlElement("Studs")]
    public int studs { get; set; }
}

/// <summary>
/// One requirement entry: the name attribute is an enum member name, and the element text is the
/// count.
/// </summary>
public class NameValue
{
    [XmlAttribute("name")]
    public string name { get; set; }
    [XmlText(typeof(int))]
    public int value { get; set; }
}

public static class MissionsLoader
{
    /// <summary>
    /// Returns null when the asset is null. Otherwise it returns one MissionData per Mission
    /// element, in document order.
    /// </summary>
    public static List<MissionData> Load(TextAsset asset)
    {
        if (null != asset)
        {
            //Convert the resource into XML data
            using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
            {
                //Deserialize
                XmlRootAttribute xmlRoot = new XmlRootAttribute();
                xmlRoot.ElementName = "Missions";
                xmlRoot.IsNullable = true;

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XMLMissions), xmlRoot);
                XMLMissions data = (XMLMissions)xmlSerializer.Deserialize(reader);

                List<MissionData> list = new List<MissionData>();
                foreach (XMLMission mission in data.missions)
                {
                    MissionData m = new MissionData();
                    m.id = mission.id;
                    m.minifig = mission.minifig;
                    m.studs = mission.studs;
                    // Arrays are sized by enum length, so types the XML does not list stay at
                    // zero.
                    m.buildings = new int[EnumExtensions.GetLength<BuildingType>()];
                    m.minigames = new int[EnumExtensions.GetLength<JobType>()];

                    for (int i = 0; i < mission.buildings.Count; i ++)
                    {
                        // Counts are added rather than set, so two entries with the same name add
                        // up; for example, Police_Station 1 and Police_Station 2 give 3.
                        m.buildings[(int)mission.buildings[i].name.GetEnumFromString<BuildingType>()] += mission.buildings[i].value;
                    }
                    for (int i = 0; i < mission.minigames.Count; i++)
                    {
                        m.minigames[mission.minigames[i].name.GetEnumFromString<JobType>().ToIndex()] += mission.minigames[i].value;
                    }

                    list.Add(m);
                }
                return list;
            }
        }
        return null;
    }
}
