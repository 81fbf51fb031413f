/*
 * Finds tall buildings, attaches a FadeWhenNearCamera component to each, and then updates every
 * registered fader each frame against this object's position. Awake collects children tagged
 * "Building" under every FadeOutsideBuildings object, and Start collects those under every
 * Neighborhood's buildings object. A building qualifies when the merged bounds of its mesh
 * renderers are taller than heightTofade. RegisterFader adds outside faders, which get the same
 * shaders and the same per-frame update. SetFaderEnable pauses or resumes the whole update loop.
 */
using UnityEngine;
using System.Collections.Generic;
public class BuildingFader : MonoBehaviour {
    public Shader transparentShader;
    public Shader transparentGrayscaleShader;
    /// <summary>
    /// Start squares this once into sqrRadius, and Update passes that value to each fader, so
    /// changing radius after Start has no effect.
    /// </summary>
    public float radius = 5;
    public float heightTofade = 8;

    private Transform m_transform;
    /// <summary>
    /// These are the faders that Update drives; entries whose component has been destroyed are
    /// dropped during Update.
    /// </summary>
    private List<FadeWhenNearCamera> m_faders = new List<FadeWhenNearCamera>();
    private float sqrRadius;
    private bool m_faderEnabled = true;

    void Awake()
    {
        List<GameObject> buildings = new List<GameObject>();

        FadeOutsideBuildings[] foBs = (FadeOutsideBuildings[])FindObjectsOfType(typeof(FadeOutsideBuildings));
        for(int i=0; i < foBs.Length; i++)
        {
            if(foBs[i])
            {
                buildings.AddRange(GetBuildingsInRoot(foBs[i].gameObject));
            }
        }
        
        for (int t = 0; t < buildings.Count; t++)
        {
            MeshRenderer[] mrs = buildings[t].GetComponentsInChildren<MeshRenderer>();
            // A default Bounds is a zero-size box at the world origin, so the merged result always
            // includes the origin; for example, a 3-unit-tall building standing at y = 10 measures
            // 13 tall.
            Bounds mergedBounds = new Bounds();
            for (int r = 0; r < mrs.Length; r++)
            {
                mergedBounds.Encapsulate(mrs[r].bounds);
            }
            // Only buildings strictly taller than heightTofade get a fader; with the default of 8,
            // a height of exactly 8 is skipped.
            if (mergedBounds.size.y > heightTofade)
            {
                FadeWhenNearCamera fader = buildings[t].AddComponent<FadeWhenNearCamera>();
                fader.shader = transparentShader;
                fader.grayscaleShader = transparentGrayscaleShader;
                m_faders.Add(fader);
            }
        }
    }

    // Use this for initialization
    void Start () {
        Neighborhood[] neighborhoods = (Neighborhood[])FindObjectsOfType(typeof(Neighborhood));
        List<GameObject> buildings = new List<GameObject>();
        for (int i = 0; i < neighborhoods.Length; i++)
        {
            if(neighborhoods[i].buildings)
            {
                buildings.AddRange(GetBuildingsInRoot(neighborhoods[i].buildings));
            }
        }
        for(int t=0; t<buildings.Count; t++)
        {
            MeshRenderer[] mrs = buildings[t].GetComponentsInChildren<MeshRenderer>();
            Bounds mergedBounds = new Bounds();
            for(int r=0; r<mrs.Length; r++)
            {
                mergedBounds.Encapsulate(mrs[r].bounds);
            }
            if (mergedBounds.size.y > heightTofade)
            {
                FadeWhenNearCamera fader = buildings[t].AddComponent<FadeWhenNearCamera>();
                fader.shader = transparentShader;
                fader.grayscaleShader = transparentGrayscaleShader;
                m_faders.Add(fader);
            }
        }
        m_transform = transform;
        sqrRadius = radius * radius;
	}

    public void RegisterFader(FadeWhenNearCamera fader)
    {
        fader.shader = transparentShader;
        fader.grayscaleShader = transparentGrayscaleShader;
        m_faders.Add(fader);
    }

    /// <summary>
    /// Returns the descendants of root tagged "Building"; the root's own activeSelf is saved first
    /// and restored afterwards, so buildings under an inactive root are still found and the root's
    /// state is left as it was.
    /// </summary>
    GameObject[] GetBuildingsInRoot(GameObject root)
    {
        bool isActive = root.activeSelf;
        //temporarily set active for getting buildings
        root.SetActive(true);
        GameObject[] buildings = root.FindChildrenWithTag("Building");
        root.SetActive(isActive);
        return buildings;
    }

    public void SetFaderEnable(bool b)
    {
        m_faderEnabled = b;
    }

    void Update () {
        if (m_faderEnabled)
        {
            for (int i = 0; i < m_faders.Count; i++)
            {
                var fader = m_faders[i];
                // Unity overloads == for components, so this also catches faders whose component
                // or object was destroyed.
                if (null == fader)
                {
                    // Decrementing i after removal makes the loop revisit the same index, which
                    // now holds the next fader, so none is skipped.
                    m_faders.RemoveAt(i--);
                }
                else
                {
                    // Faders on inactive objects stay registered but are not updated until their
                    // object is active again.
                    if (!fader.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    fader.UpdateFade(m_transform.position, sqrRadius);
                }
            }
        }
	}
}
