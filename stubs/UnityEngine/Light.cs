// Stand-ins for UnityEngine.Light, Projector and Skybox (Unity 4 API): nothing is lit or projected; they store what is set.
namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public LightShadows shadows;
		public int cullingMask = -1;
	}

	public sealed class Projector : Behaviour
	{
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public float fieldOfView = 60f;
		public Material material;
	}

	public sealed class Skybox : Behaviour
	{
		public Material material;
	}
}
