using System.IO;
using System.Xml.Serialization;

namespace Lorrorio.Core
{
	/// <summary>
	/// XML (System.Xml.Serialization) and JSON (through an adapter) encoding of objects.
	/// </summary>
	public static class Serializer
	{
		public static string XmlEncode<T>(T obj)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, obj);
				return writer.ToString();
			}
		}

		public static T XmlDecode<T>(string xml)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using (StringReader reader = new StringReader(xml))
			{
				return (T)serializer.Deserialize(reader);
			}
		}

		public static T JsonDecode<T>(string json, IJsonSerializationAdapter adapter)
		{
			return (T)adapter.Decode(json, typeof(T));
		}
	}
}
