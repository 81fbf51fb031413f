using System;

namespace Lorrorio.Core
{
	/// <summary>
	/// Turns JSON text into an object of the asked type; Serializer.JsonDecode hands its work to one.
	/// </summary>
	public interface IJsonSerializationAdapter
	{
		object Decode(string json, Type type);
	}
}
