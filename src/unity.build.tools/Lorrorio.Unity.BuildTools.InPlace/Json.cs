using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Lorrorio.MiniJSON
{
	/// <summary>
	/// A small JSON reader and writer. Deserialize gives Dictionary&lt;string, object&gt; for objects, List&lt;object&gt; for arrays,
	/// long or double for numbers, string, bool and null; it returns null for text that is not JSON.
	/// Serialize writes those types back, and any other IDictionary, IList, number or char.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			Parser parser = new Parser(json);
			try
			{
				object value = parser.ParseValue();
				parser.SkipWhitespace();
				return parser.AtEnd ? value : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder builder = new StringBuilder();
			SerializeValue(obj, builder);
			return builder.ToString();
		}

		class Parser
		{
			readonly string m_json;
			int m_index;

			public Parser(string json)
			{
				m_json = json;
			}

			public bool AtEnd
			{
				get { return m_index >= m_json.Length; }
			}

			public void SkipWhitespace()
			{
				while (!AtEnd && char.IsWhiteSpace(m_json[m_index]))
					m_index++;
			}

			char Peek()
			{
				SkipWhitespace();
				if (AtEnd)
					throw new FormatException("Unexpected end of JSON");
				return m_json[m_index];
			}

			void Expect(char c)
			{
				if (Peek() != c)
					throw new FormatException("Expected '" + c + "' at " + m_index);
				m_index++;
			}

			public object ParseValue()
			{
				char c = Peek();
				switch (c)
				{
				case '{':
					return ParseObject();
				case '[':
					return ParseArray();
				case '"':
					return ParseString();
				case 't':
					ParseWord("true");
					return true;
				case 'f':
					ParseWord("false");
					return false;
				case 'n':
					ParseWord("null");
					return null;
				default:
					if (c == '-' || char.IsDigit(c))
						return ParseNumber();
					throw new FormatException("Unexpected '" + c + "' at " + m_index);
				}
			}

			void ParseWord(string word)
			{
				if (string.CompareOrdinal(m_json, m_index, word, 0, word.Length) != 0)
					throw new FormatException("Expected " + word + " at " + m_index);
				m_index += word.Length;
			}

			Dictionary<string, object> ParseObject()
			{
				Dictionary<string, object> table = new Dictionary<string, object>();
				Expect('{');
				if (Peek() == '}')
				{
					m_index++;
					return table;
				}
				while (true)
				{
					if (Peek() != '"')
						throw new FormatException("Expected a key at " + m_index);
					string key = ParseString();
					Expect(':');
					table[key] = ParseValue();
					char c = Peek();
					m_index++;
					if (c == '}')
						return table;
					if (c != ',')
						throw new FormatException("Expected ',' or '}' at " + (m_index - 1));
				}
			}

			List<object> ParseArray()
			{
				List<object> array = new List<object>();
				Expect('[');
				if (Peek() == ']')
				{
					m_index++;
					return array;
				}
				while (true)
				{
					array.Add(ParseValue());
					char c = Peek();
					m_index++;
					if (c == ']')
						return array;
					if (c != ',')
						throw new FormatException("Expected ',' or ']' at " + (m_index - 1));
				}
			}

			string ParseString()
			{
				Expect('"');
				StringBuilder s = new StringBuilder();
				while (true)
				{
					if (AtEnd)
						throw new FormatException("Unterminated string");
					char c = m_json[m_index++];
					if (c == '"')
						return s.ToString();
					if (c != '\\')
					{
						s.Append(c);
						continue;
					}
					if (AtEnd)
						throw new FormatException("Unterminated string");
					c = m_json[m_index++];
					switch (c)
					{
					case '"':
					case '\\':
					case '/':
						s.Append(c);
						break;
					case 'b':
						s.Append('\b');
						break;
					case 'f':
						s.Append('\f');
						break;
					case 'n':
						s.Append('\n');
						break;
					case 'r':
						s.Append('\r');
						break;
					case 't':
						s.Append('\t');
						break;
					case 'u':
						if (m_index + 4 > m_json.Length)
							throw new FormatException("Bad \\u escape");
						s.Append((char)int.Parse(m_json.Substring(m_index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						m_index += 4;
						break;
					default:
						throw new FormatException("Bad escape \\" + c);
					}
				}
			}

			object ParseNumber()
			{
				int start = m_index;
				bool isFloat = false;
				while (!AtEnd)
				{
					char c = m_json[m_index];
					if (c == '.' || c == 'e' || c == 'E')
						isFloat = true;
					else if (!(char.IsDigit(c) || c == '-' || c == '+'))
						break;
					m_index++;
				}
				string number = m_json.Substring(start, m_index - start);
				if (!isFloat)
				{
					long l;
					if (long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
						return l;
				}
				double d;
				if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return d;
				throw new FormatException("Bad number " + number);
			}
		}

		static void SerializeValue(object value, StringBuilder builder)
		{
			if (value == null)
				builder.Append("null");
			else if (value is string)
				SerializeString((string)value, builder);
			else if (value is bool)
				builder.Append((bool)value ? "true" : "false");
			else if (value is IDictionary)
				SerializeObject((IDictionary)value, builder);
			else if (value is IList)
				SerializeArray((IList)value, builder);
			else if (value is char)
				SerializeString(value.ToString(), builder);
			else if (value is float)
				builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			else if (value is double)
				builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			else if (value is decimal)
				builder.Append(((decimal)value).ToString(CultureInfo.InvariantCulture));
			else if (value is int || value is uint || value is long || value is ulong
				|| value is short || value is ushort || value is byte || value is sbyte)
				builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else if (value is Enum)
				builder.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
			else
				SerializeString(value.ToString(), builder);
		}

		static void SerializeObject(IDictionary obj, StringBuilder builder)
		{
			bool first = true;
			builder.Append('{');
			foreach (DictionaryEntry entry in obj)
			{
				if (!first)
					builder.Append(',');
				SerializeString(entry.Key.ToString(), builder);
				builder.Append(':');
				SerializeValue(entry.Value, builder);
				first = false;
			}
			builder.Append('}');
		}

		static void SerializeArray(IList array, StringBuilder builder)
		{
			bool first = true;
			builder.Append('[');
			foreach (object item in array)
			{
				if (!first)
					builder.Append(',');
				SerializeValue(item, builder);
				first = false;
			}
			builder.Append(']');
		}

		static void SerializeString(string s, StringBuilder builder)
		{
			builder.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
				case '"':
					builder.Append("\\\"");
					break;
				case '\\':
					builder.Append("\\\\");
					break;
				case '\b':
					builder.Append("\\b");
					break;
				case '\f':
					builder.Append("\\f");
					break;
				case '\n':
					builder.Append("\\n");
					break;
				case '\r':
					builder.Append("\\r");
					break;
				case '\t':
					builder.Append("\\t");
					break;
				default:
					if (c < ' ')
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					else
						builder.Append(c);
					break;
				}
			}
			builder.Append('"');
		}
	}
}
