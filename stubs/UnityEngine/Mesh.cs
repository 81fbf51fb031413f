// Stand-ins for UnityEngine.Mesh and MeshFilter (Unity 4 API): a mesh keeps its texture coordinates and local bounds (renderer and
// collider bounds are computed from them); MeshFilter.mesh gives the filter its own copy of a shared mesh on first read, as Unity does.
namespace UnityEngine
{
	public sealed class Mesh : Object, IDeepCopy
	{
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		public void MarkDynamic() { }

		internal Mesh Copy() { return new Mesh { uv = (Vector2[])uv.Clone(), bounds = bounds, name = name }; }

		Object IDeepCopy.DeepCopy() { return Copy(); }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		bool m_instanced;

		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; m_instanced = false; } }

		public Mesh mesh
		{
			get
			{
				if (m_mesh == null) m_mesh = new Mesh();
				else if (!m_instanced)
				{
					Mesh copy = m_mesh.Copy();
					copy.name = m_mesh.name + " Instance";
					m_mesh = copy;
				}
				m_instanced = true;
				return m_mesh;
			}
			set { m_mesh = value; m_instanced = true; }
		}
	}
}
