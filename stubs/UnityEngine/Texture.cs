// Stand-ins for UnityEngine.Texture, Texture2D, RenderTexture and MovieTexture (Unity 4 API): nothing is drawn, decoded or played;
// textures keep their size and settings, a MovieTexture its playing state and its audio clip.
namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, DefaultHDR = 9 }

	public class Texture : Object
	{
		protected int m_width, m_height;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; }

		public Texture() { filterMode = FilterMode.Bilinear; }
	}

	public sealed class Texture2D : Texture
	{
		Texture2D() : this(1, 1) { }

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}
	}

	public sealed class RenderTexture : Texture
	{
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; }

		RenderTexture() : this(256, 256, 24, RenderTextureFormat.Default) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_width = width;
			m_height = height;
			this.depth = depth;
			this.format = format;
			antiAliasing = 1;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }

		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public sealed class MovieTexture : Texture
	{
		public AudioClip audioClip { get; private set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public bool isReadyToPlay { get { return true; } }

		public MovieTexture() { audioClip = new AudioClip { name = "Movie audio" }; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
