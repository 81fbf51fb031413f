/*
 * Swaps building and stud materials under one object between locked and unlocked looks when
 * Neighborhood broadcasts SetupBuildings. Awake finds the scene's BuildingVisual and splits the
 * child mesh renderers once, by whether their name contains "studs". SetupBuildings then assigns
 * materials from each renderer's parent GenericBuilding or from BuildingVisual and broadcasts
 * UpdateMaterials.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeighborhoodBuildings : MonoBehaviour
{
    private BuildingVisual m_visual;
    private MeshRenderer[] m_renderer;
    private List<MeshRenderer> m_studsRenderer = new List<MeshRenderer>();
    private List<MeshRenderer> m_meshRenderer = new List<MeshRenderer>();

    private void Awake()
    {
        m_visual = FindObjectOfType(typeof(BuildingVisual)) as BuildingVisual;
        InitializeRenderer();
    }

    /// <summary>
    /// The name test is case-sensitive, and only renderers present at Awake are tracked.
    /// </summary>
    private void InitializeRenderer()
    {
        m_renderer = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < m_renderer.Length; i++)
        {
            if (m_renderer[i].name.Contains("studs"))
            {
                m_studsRenderer.Add(m_renderer[i]);
            }
            else
            {
                m_meshRenderer.Add(m_renderer[i]);
            }
        }
        m_renderer = null;
    }

    public void SetupBuildings(bool active)
    {
        // Without a BuildingVisual in the scene nothing is changed, not even the non-stud meshes.
        if (m_visual == null)
        {
            return;
        }

        // Mesh Renderer

        foreach (MeshRenderer r in m_meshRenderer)
        {
            // Each non-stud renderer's parent is expected to carry a GenericBuilding providing
            // both materials.
            GenericBuilding genericBuilding = r.transform.parent.GetComponent<GenericBuilding>();
            if (active)
            {
                r.sharedMaterial = genericBuilding.unlockedMaterial;
            }
            else
            {
                r.sharedMaterial = genericBuilding.lockedMaterial;
            }
        }

        // Studs Renderer

        for (int i = 0; i < m_studsRenderer.Count; i++)
        {
            if (active)
            {
                // Stud renderers get a one-element material array, replacing any extra material
                // slots.
                m_studsRenderer[i].sharedMaterials = new Material[] { m_visual.unlockedStuds };
            }
            else
            {
                m_studsRenderer[i].sharedMaterials = new Material[] { m_visual.lockedStuds };
            }
        }

        transform.BroadcastMessage("UpdateMaterials", SendMessageOptions.DontRequireReceiver);
    }
}
