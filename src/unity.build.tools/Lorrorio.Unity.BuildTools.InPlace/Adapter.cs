using System;
using Lorrorio.MiniJSON;

namespace Lorrorio.Core
{
	/// <summary>
	/// The JSON adapter on MiniJSON: objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;,
	/// numbers long or double, and true/false/null bool and null.
	/// </summary>
	public class Adapter : IJsonSerializationAdapter
	{
		public object Decode(string json, Type type)
		{
			object value = Json.Deserialize(json);
			if (value != null && !type.IsInstanceOfType(value))
			{
				throw new InvalidCastException("JSON of type " + value.GetType().Name + " cannot be read as " + type.Name);
			}
			return value;
		}
	}
}
