// Stand-in for UnityEngine.Application (Unity 4 API): levels (no scene files: Engine.Levels holds what a level builds), paths under a temporary folder, platform,
// and the log event (logMessageReceived) through which Debug's messages reach listeners.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static readonly List<string> s_levelNames = new List<string>();
		static string s_loadedLevelName = string.Empty;
		static readonly string s_root = Path.Combine(Path.GetTempPath(), "unity-standin-" + System.Environment.ProcessId);

		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static int loadedLevel { get { return s_levelNames.IndexOf(s_loadedLevelName); } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		public static int targetFrameRate { get; set; }
		public static string dataPath { get { return Folder("Data"); } }
		public static string persistentDataPath { get { return Folder("Persistent"); } }
		public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
		internal static bool s_quit;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Every message Debug logs, as Unity hands its log to listeners.</summary>
		public static event LogCallback logMessageReceived;

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null) handler(condition, stackTrace, type);
		}

		static Application() { Reset(); }

		static string Folder(string name)
		{
			string path = Path.Combine(s_root, name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static void LoadLevel(string name) { Engine.QueueLevel(name, false, null); }

		public static void LoadLevelAdditive(string name) { Engine.QueueLevel(name, true, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLevel(name, false, op);
			return op;
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			// As in Unity, an argument that is no primitive, string or array is passed as its ToString text.
			Debug.Log("ExternalCall " + functionName + "(" + string.Join(", ", System.Array.ConvertAll(args, a => Newtonsoft.Json.JsonConvert.SerializeObject(a == null || a is string || a is System.Array || a.GetType().IsPrimitive ? a : a.ToString()))) + ")");
		}

		public static void Quit() { s_quit = true; }

		internal static void SetLoadedLevel(string name)
		{
			if (!s_levelNames.Contains(name)) s_levelNames.Add(name);
			s_loadedLevelName = name;
		}

		internal static void Reset()
		{
			s_levelNames.Clear();
			s_loadedLevelName = string.Empty;
			s_quit = false;
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
			if (Directory.Exists(s_root)) Directory.Delete(s_root, true);
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10,
		Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20,
		Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30,
		SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, Unknown = 42
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
