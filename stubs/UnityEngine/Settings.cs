// Stand-ins for UnityEngine.QualitySettings, SystemInfo and Screen (Unity 4 API): store what is set and return what the host set through Engine.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_level;
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; }
		public static float lodBias { get; set; }

		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { s_level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }

		internal static void Reset() { s_level = 3; antiAliasing = 0; vSyncCount = 1; lodBias = 1f; }
	}

	public static class SystemInfo
	{
		internal static string s_deviceModel = "PC";
		public static string deviceModel { get { return s_deviceModel; } }
		internal static void Reset() { s_deviceModel = "PC"; }
	}

	public static class Screen
	{
		internal static int s_width = 1024, s_height = 768;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		internal static float s_dpi = 160f;
		public static float dpi { get { return s_dpi; } }
		internal static void Reset() { s_width = 1024; s_height = 768; s_dpi = 160f; }
	}
}
