// Stand-in for UnityEngine.AssetBundle (Unity 4 API): art is not shipped, so a bundle holds every asset asked of it as a blank placeholder.
using System;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		AssetBundle() { }

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }

		public bool Contains(string name) { return !m_destroyed; }

		public Object Load(string name, Type type) { return Resources.Load(name, type); }

		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}
}
