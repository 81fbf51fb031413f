/*
 * On SetupBuildings, swaps every material on the child renderers for the LandmarkMaterials entry
 * with the same base name. When active is false it uses that name plus _grayscale instead, and it
 * keeps the current material if no entry exists.
 */
using UnityEngine;

public class LandmarkVisual : MonoBehaviour
{	
	private Renderer[] 			m_renderer 			= null;
	private LandmarkMaterials 	m_materials 		= null;
	
	void Awake()
	{
		m_materials = FindObjectOfType(typeof(LandmarkMaterials)) as LandmarkMaterials;
		m_renderer = GetComponentsInChildren<Renderer>();
	}
	
	void SetupBuildings(bool active)
	{
		for (int j = 0; j < m_renderer.Length; j++)
		{
			Material[] mats = new Material[m_renderer[j].materials.Length];
			for (int i = 0; i < m_renderer[j].materials.Length; ++i)
			{
				string name = string.Empty;
				// A grayscale name drops its last underscore part: Brick_Red_grayscale splits into
				// Brick, Red and grayscale, and becomes Brick_Red.
				if(m_renderer[j].materials[i].name.Contains("_grayscale"))
				{
					string[] parts = m_renderer[j].materials[i].name.Split('_');
					for(int n = 0; n < parts.Length-1; ++n)
					{
						name += parts[n];
						if(parts.Length-2 != n)
						{
							name += "_";
						}
					}
				}
				else
				{
					// Other names drop their last space-separated part, where Unity puts
					// (Instance) on copied materials, so Brick Red (Instance) becomes Brick_Red.
					string[] parts = m_renderer[j].materials[i].name.Split(' ');
					for(int n = 0; n < parts.Length-1; ++n)
					{
						if(parts[n] != "Instance")
						{
							name += parts[n];
							if(parts.Length-2 != n)
							{
								name += "_";
							}
						}
					}
				}
				if(active)
				{
					if(m_materials.mats.ContainsKey(name))
					{
						mats[i] = m_materials.mats[name];
					}
					else
					{
						mats[i] = m_renderer[j].materials[i];
					}
				}
				else
				{
					if(m_materials.mats.ContainsKey(name+"_grayscale"))
					{
						mats[i] = m_materials.mats[name+"_grayscale"];
					}
					else
					{
						mats[i] = m_renderer[j].materials[i];
					}
				}
			}
			// The array is assigned as a whole, because changing elements of the array returned by
			// materials does not affect the renderer.
			m_renderer[j].materials = mats;
		}
	}
}
