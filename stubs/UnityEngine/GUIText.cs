// Stand-in for UnityEngine.GUIText (Unity 4 API): nothing is drawn; the text and its size are stored.
namespace UnityEngine
{
	public sealed class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
	}
}
