// Replacement of Unity 4 Standard Assets' ImageEffectBase (Image Effects, Pro only): plain; it keeps its shader and material and draws nothing.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	private Material m_Material;

	// Every shader runs here, so nothing turns the effect off.
	protected virtual void Start()
	{
	}

	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material)
			DestroyImmediate(m_Material);
	}
}
