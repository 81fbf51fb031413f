// Stand-ins for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and LineRenderer (Unity 4 API): they draw nothing; they keep their
// materials (reading .material gives the renderer its own copy, as Unity does) and report world bounds from the mesh and the transform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		bool[] m_instanced = new bool[0];

		public bool enabled { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }
		public int sortingOrder { get; set; }

		public Renderer() { enabled = true; castShadows = true; receiveShadows = true; }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) sharedMaterials = new Material[] { value }; else { m_materials[0] = value; m_instanced[0] = false; } }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); m_instanced = new bool[m_materials.Length]; }
		}

		public Material material
		{
			get { return m_materials.Length > 0 ? Instance(0) : null; }
			set { sharedMaterial = value; if (m_instanced.Length > 0) m_instanced[0] = true; }
		}

		public Material[] materials
		{
			get
			{
				Material[] result = new Material[m_materials.Length];
				for (int i = 0; i < result.Length; i++) result[i] = Instance(i);
				return result;
			}
			set { sharedMaterials = value; for (int i = 0; i < m_instanced.Length; i++) m_instanced[i] = true; }
		}

		Material Instance(int i)
		{
			if (!m_instanced[i] && m_materials[i] != null)
			{
				Material copy = new Material(m_materials[i]);
				copy.name = m_materials[i].name + " (Instance)";
				m_materials[i] = copy;
			}
			m_instanced[i] = true;
			return m_materials[i];
		}

		internal virtual Mesh BoundsMesh { get { return null; } }

		public Bounds bounds
		{
			get
			{
				Mesh mesh = BoundsMesh;
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				return BoundsUtil.ToWorld(transform, mesh.bounds);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
		internal override Mesh BoundsMesh { get { MeshFilter f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; } }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		internal override Mesh BoundsMesh { get { return sharedMesh; } }
	}

	public sealed class LineRenderer : Renderer
	{
		readonly List<Vector3> m_positions = new List<Vector3>();

		internal Color m_startColor = Color.white, m_endColor = Color.white;
		internal float m_startWidth = 1f, m_endWidth = 1f;

		public void SetVertexCount(int count)
		{
			while (m_positions.Count < count) m_positions.Add(Vector3.zero);
			if (m_positions.Count > count) m_positions.RemoveRange(count, m_positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public void SetColors(Color start, Color end) { m_startColor = start; m_endColor = end; }
		public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
	}

	internal static class BoundsUtil
	{
		// The world-space box around a local box carried by the transform (position, rotation, scale), as Unity computes renderer and collider bounds.
		internal static Bounds ToWorld(Transform t, Bounds local)
		{
			Vector3 c = local.center, e = local.extents;
			Bounds b = new Bounds(t.TransformPoint(c), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				b.Encapsulate(t.TransformPoint(c + corner));
			}
			return b;
		}
	}
}
