// Stand-in for UnityEngine.AssetBundle (Unity 4 API): art is not shipped, so a bundle holds every asset asked of it as a blank placeholder,
// and a bundle file that ships with the application is read as such a bundle; no bytes make no bundle.
using System;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		AssetBundle() { }

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return binary.Length > 0 ? new AssetBundle() : null; }

		public static AssetBundle CreateFromFile(string path) { return new AssetBundle(); }

		public bool Contains(string name) { return !m_destroyed; }

		public Object Load(string name, Type type) { return Resources.Load(name, type); }

		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}
}
