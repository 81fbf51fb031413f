// Stand-in for UnityEngine.Resources (Unity 4 API): text assets come from the Resources folder beside the program (.txt, .xml, .json, .bytes);
// art is not shipped, so any other asset asked for is a blank placeholder of the asked type and name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_extensions = { "", ".txt", ".xml", ".json", ".bytes", ".csv" };
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (s_cache.TryGetValue(key, out asset) && asset) return asset;
			asset = LoadText(path, type) ?? Placeholder(path, type);
			if (asset) s_cache[key] = asset;
			return asset;
		}

		static Object LoadText(string path, Type type)
		{
			if (type != typeof(Object) && type != typeof(TextAsset)) return null;
			foreach (string ext in s_extensions)
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset) || type.IsAbstract && type != typeof(Object)) return null;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Engine.MakePrefab(new GameObject(name));
				if (typeof(Component).IsAssignableFrom(type)) return Engine.AddComponent(go, type, false);
				return go;
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_isDone = true, m_progress = 1f }; }

		internal static void Reset() { s_cache.Clear(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text { get { return new StreamReader(new MemoryStream(m_bytes), true).ReadToEnd(); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}
}
