/*
 * Turns a TextAsset's bytes into MinifigData objects by deserializing them as a Minifigs root
 * element with XmlSerializer; a null asset yields null instead of an array.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public static class MinifigLoader
{
    public static MinifigData[] Load(TextAsset asset)
    {
        if(null != asset)
        {
            using(StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
            {
                XmlRootAttribute root = new XmlRootAttribute("Minifigs"); 
                root.IsNullable = true;
                XmlSerializer serializer = new XmlSerializer(typeof(Minifigs), root);
                Minifigs minifigs = (Minifigs)serializer.Deserialize(reader);
                return minifigs.minifigs;
            }
        }

        return null;
    }
}
