// Stand-ins for UnityEngine.Material and Shader (Unity 4 API): nothing is drawn; a material keeps its shader and named properties
// (colors, floats, textures) and reports them back; Shader.Find gives a shader of that name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public int renderQueue { get; set; }

		public Shader() { renderQueue = 2000; }

		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object, IDeepCopy
	{
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		int m_renderQueue = -1;

		public Shader shader { get; set; }

		Material() : this((Shader)null) { }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_renderQueue = source.m_renderQueue;
			shader = source.shader;
			name = source.name;
		}

		// A material from shader source: the shader is named by the first quoted name in it.
		public Material(string contents)
		{
			int start = contents.IndexOf('"'), end = start >= 0 ? contents.IndexOf('"', start + 1) : -1;
			shader = new Shader { name = end > start ? contents.Substring(start + 1, end - start - 1) : string.Empty };
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public int renderQueue { get { return m_renderQueue >= 0 ? m_renderQueue : shader != null ? shader.renderQueue : 2000; } set { m_renderQueue = value; } }

		public bool HasProperty(string propertyName)
		{
			return m_colors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex";
		}

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return m_floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_textures.TryGetValue(propertyName, out t) ? t : null; }

		public bool SetPass(int pass) { return true; }

		Object IDeepCopy.DeepCopy() { return new Material(this); }
	}
}
