using UnityEngine;
using System;
using System.Collections.Generic;

public class SwapMaterialController : MonoBehaviour
{

  public Material[] materials;
  private Dictionary<string, Material> m_materials = new Dictionary<string, Material>();

  void Awake()
  {
    for (int i = 0; i < materials.Length; i++)
    {
      // When names repeat, the first material wins.
      if (!m_materials.ContainsKey(materials[i].name))
      {
        m_materials.Add(materials[i].name, materials[i]);
      }
    }
    // No need anymore
    materials = null;
  }

  // Use this for initialization
  void Start()
  {
    SwapMobileMaterial[] items = FindObjectsOfType(typeof(SwapMobileMaterial)) as SwapMobileMaterial[];

    for (int i = 0; i < items.Length; i++)
    {
      // Skips entries whose Unity object has been destroyed.
      if ((bool)items[i])
      {
        items[i].Swap(this);
      }
    }
  }

  // return the mobile correspondent to the material
  public Material GetMoblieMaterial(string name)
  {
    // to handle non-compliant names with more than one substring
    string materialName = name.Split(new char[] { ' ' })[0];

    // "Metal (Instance)" becomes "Metal" and is looked up as "Metal_Mobile". The result is null
    // when that key is missing.
    if (!m_materials.ContainsKey(materialName + "_Mobile"))
    {
      return null;
    }

    return m_materials[materialName + "_Mobile"];
  }
}
