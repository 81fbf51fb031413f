// Replacement of LitJson's JsonMapper (outside code): called members only, handing on to Newtonsoft.Json with LitJson's rules (public fields and properties, enums as numbers, new objects on read).
using System.IO;
using Newtonsoft.Json;

namespace LitJson
{
	public class JsonMapper
	{
		static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
		{
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Error
		};

		public static void ToJson(object obj, JsonWriter writer)
		{
			JsonTextWriter json = new JsonTextWriter(writer.TextWriter);
			json.Formatting = writer.PrettyPrint ? Formatting.Indented : Formatting.None;
			json.Indentation = 4;
			JsonSerializer.Create(s_settings).Serialize(json, obj);
			json.Flush();
		}

		public static T ToObject<T>(TextReader reader)
		{
			return ToObject<T>(reader.ReadToEnd());
		}

		public static T ToObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, s_settings);
		}
	}
}
