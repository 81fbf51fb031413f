// Stand-in for UnityEngine.Font (Unity 4 API): no glyphs are rasterized; a font has a name and a size.
namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public sealed class Font : Object
	{
		public int fontSize { get; set; }

		public Font() { fontSize = 16; }
		public Font(string name) : this() { this.name = name; }
	}
}
