// Replacement of LitJson's JsonWriter (outside code): called members only; JsonMapper writes through it with Newtonsoft.Json.
using System.IO;
using System.Text;

namespace LitJson
{
	public class JsonWriter
	{
		TextWriter m_writer;

		public bool PrettyPrint { get; set; }

		internal TextWriter TextWriter { get { return m_writer; } }

		public JsonWriter(StringBuilder sb) : this(new StringWriter(sb)) { }

		public JsonWriter(TextWriter writer)
		{
			m_writer = writer;
		}
	}
}
