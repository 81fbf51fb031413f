/*
 * Customisable figure. Its head, body and legs renderers take materials from MinifigFactory lists,
 * and its accessories are instantiated from factory prefabs. State is one index per part and per
 * accessory slot into those lists. Import turns saved names into indices and applies them, Export
 * turns indices back into names, and the Prev and Next methods step an index with wrap-around and
 * reapply it. Awake must run before Import because it builds m_parts.
 */
using UnityEngine;

public class CustomMinifig : MonoBehaviour
{
    public SkinnedMeshRenderer[] head;
    public SkinnedMeshRenderer[] body;
    public SkinnedMeshRenderer[] legs;
    public string slotID;
    private Animator animator;

    private MinifigGender m_gender;
    /// <summary>
    /// Snapshot that ResetCustom returns to; it is set by Save or by CustomMinifigController at
    /// start.
    /// </summary>
    public CustomMinifigData m_customMinifigData;

    /// <summary>
    /// Indexed by (int)MinifigPart; each entry holds every renderer that shows that part.
    /// </summary>
    public SkinnedMeshRenderer[][] m_parts = new SkinnedMeshRenderer[System.Enum.GetValues(typeof(MinifigPart)).Length][];
    /// <summary>
    /// Current position of each part in the factory's material list for m_gender.
    /// </summary>
    private int[] m_partIndex = new int[System.Enum.GetValues(typeof(MinifigPart)).Length];
    private int[] m_accessoryIndex = new int[System.Enum.GetValues(typeof(AccessoryType)).Length];
    /// <summary>
    /// Live accessory instance per slot; EquipAccessory destroys the old one before it puts a new
    /// one in.
    /// </summary>
    private GameObject[] m_accessories = new GameObject[System.Enum.GetValues(typeof(AccessoryType)).Length];
	
    public MinifigGender Gender
    {
        get
        {
            return m_gender;
        }

        set
        {
            m_gender = value;
        }
    }

    public int[] partIndex
    {
        get
        {
            return m_partIndex;
        }
    }

    public int[] accessoryIndex
    {
        get
        {
            return m_accessoryIndex;
        }
    }

    void Awake()
    {
        // This Animator is passed to each accessory through its Attach message.
        animator = gameObject.GetComponent<Animator>();

        // Copies the inspector arrays into m_parts, so parts can be handled by enum index.
        m_parts[(int)MinifigPart.Head] = new SkinnedMeshRenderer[head.Length];
        for (int i = 0; i < head.Length; i++)
        {
            m_parts[(int)MinifigPart.Head][i] = head[i];
        }

        m_parts[(int)MinifigPart.Body] = new SkinnedMeshRenderer[body.Length];
        for (int i = 0; i < body.Length; i++)
        {
            m_parts[(int)MinifigPart.Body][i] = body[i];
        }

        m_parts[(int)MinifigPart.Legs] = new SkinnedMeshRenderer[legs.Length];
        for (int i = 0; i < legs.Length; i++)
        {
            m_parts[(int)MinifigPart.Legs][i] = legs[i];
        }
    }

    public void Import(CustomMinifigData data)
    {
        // The gender is set first because every factory lookup below depends on it.
        m_gender = data.gender;

        for (int i = 0; i < m_partIndex.Length; i++)
        {
            // A name the factory cannot find returns -1 and falls back to the first material,
            // index 0.
            m_partIndex[i] = SingletonBehaviour<MinifigFactory>.Instance.GetIndexForCustomizationMaterial(data.gender, (MinifigPart)i, data.parts[i]);
            if (m_partIndex[i] == -1)
            {
                m_partIndex[i] = 0;
            }

            AssignMaterial(m_parts[i], SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterial(data.gender, (MinifigPart)i, m_partIndex[i]));
        }

        for (int i = 0; i < m_accessoryIndex.Length; i++)
        {
            // Null, empty and "empty" names all map to index 0, which is then equipped like any
            // other index.
            if (!string.IsNullOrEmpty(data.accessories[i]) && !data.accessories[i].Equals("empty"))
            {
                m_accessoryIndex[i] = SingletonBehaviour<MinifigFactory>.Instance.GetIndexForCustomizationAccessory(data.gender, (AccessoryType)i, data.accessories[i]);
                if (m_accessoryIndex[i] == -1)
                {
                    m_accessoryIndex[i] = 0;
                }
            }
            else
            {
                m_accessoryIndex[i] = 0;
            }

            EquipAccessory(i, m_accessoryIndex[i]);
        }
    }

    /// <summary>
    /// Reverse of Import: it writes the current material and accessory name for each slot. A slot
    /// whose accessory lookup returns null is written as "empty", which Import reads back as index
    /// 0.
    /// </summary>
    public CustomMinifigData Export()
    {
        CustomMinifigData data = new CustomMinifigData();
        data.gender = m_gender;

        for (int i = 0; i < m_partIndex.Length; i++)
        {
            data.parts[i] = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterial(data.gender, (MinifigPart)i, m_partIndex[i]).name;
        }

        for (int i = 0; i < m_accessoryIndex.Length; i++)
        {
            GameObject accessory = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationAccessory(data.gender, (AccessoryType)i, m_accessoryIndex[i]);

            data.accessories[i] = accessory != null ? accessory.name : "empty";
        }

        return data;
    }

    public void Reset()
    {
        // The gender constructor builds that gender's default names, so this restores the default
        // look without changing gender.
        Import(new CustomMinifigData(m_gender));
    }

    public void ResetCustom()
    {
        Import(m_customMinifigData);
    }

    public void Save()
    {
        m_customMinifigData = Export();
    }

    public void PrevHeadAccessory()
    {
        // Passing the array element by ref lets the helper update the stored index in place.
        PrevAccessory(AccessoryType.Head, ref m_accessoryIndex[(int)AccessoryType.Head]);
    }

    public void NextHeadAccessory()
    {
        NextAccessory(AccessoryType.Head, ref m_accessoryIndex[(int)AccessoryType.Head]);
    }

    public void PrevHead()
    {
        PrevMaterial(MinifigPart.Head, m_parts[(int)MinifigPart.Head], ref m_partIndex[(int)MinifigPart.Head]);
    }

    public void NextHead()
    {
        NextMaterial(MinifigPart.Head, m_parts[(int)MinifigPart.Head], ref m_partIndex[(int)MinifigPart.Head]);
    }

    public void PrevBody()
    {
        PrevMaterial(MinifigPart.Body, m_parts[(int)MinifigPart.Body], ref m_partIndex[(int)MinifigPart.Body]);
    }

    public void NextBody()
    {
        NextMaterial(MinifigPart.Body, m_parts[(int)MinifigPart.Body], ref m_partIndex[(int)MinifigPart.Body]);
    }

    public void PrevLegs()
    {
        PrevMaterial(MinifigPart.Legs, m_parts[(int)MinifigPart.Legs], ref m_partIndex[(int)MinifigPart.Legs]);
    }

    public void NextLegs()
    {
        NextMaterial(MinifigPart.Legs, m_parts[(int)MinifigPart.Legs], ref m_partIndex[(int)MinifigPart.Legs]);
    }

    /// <summary>
    /// Wraps to the start. With 5 materials, index 4 becomes 5, which is &gt;= 5, so it becomes 0.
    /// </summary>
    private void NextMaterial(MinifigPart part, SkinnedMeshRenderer[] renderers, ref int index)
    {
        index++;
        if (index >= SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterialCount(m_gender, part))
        {
            index = 0;
        }

        AssignMaterial(renderers, SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterial(m_gender, part, index));
    }

    /// <summary>
    /// Wraps to the end. From index 0 with 5 materials, -1 becomes 4.
    /// </summary>
    private void PrevMaterial(MinifigPart part, SkinnedMeshRenderer[] renderers, ref int index)
    {
        index--;
        if (index < 0)
        {
            index = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterialCount(m_gender, part) - 1;
        }

        AssignMaterial(renderers, SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterial(m_gender, part, index));
    }

    private void NextAccessory(AccessoryType type, ref int index)
    {
        index++;
        if (index >= SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationAccessoryCount(m_gender, type))
        {
            index = 0;
        }

        EquipAccessory(type, index);
    }

    private void PrevAccessory(AccessoryType type, ref int index)
    {
        index--;
        if (index < 0)
        {
            index = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationAccessoryCount(m_gender, type) - 1;
        }

        EquipAccessory(type, index);
    }

    private void EquipAccessory(AccessoryType type, int index)
    {
        EquipAccessory((int)type, index);
    }

    /// <summary>
    /// Destroys the slot's current instance first, so a slot has at most one accessory. If the
    /// factory returns no prefab for index, the slot is left without an accessory.
    /// </summary>
    private void EquipAccessory(int type, int index)
    {
        if (null != m_accessories[type])
        {
            Destroy(m_accessories[type]);
        }

        GameObject accessory = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationAccessory(m_gender, (AccessoryType)type, index);
        if (null != accessory)
        {
            m_accessories[type] = Instantiate(accessory) as GameObject;

            // Headphones also get a prefab_capDarkRed instance parented under them, so the cap is
            // destroyed along with them when the slot changes.
            if (accessory.name.Equals("prefab_headphones"))
            {
                int redCapIndex = SingletonBehaviour<MinifigFactory>.Instance.GetIndexForCustomizationAccessory(m_gender, (AccessoryType)type, "prefab_capDarkRed");

                GameObject redCap = Instantiate(SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationAccessory(m_gender, (AccessoryType)type, redCapIndex)) as GameObject;
                if (null != redCap)
                {
                    redCap.transform.parent = m_accessories[type].transform;
                }
            }

            // Attach receives the figure's Animator. The accessory is then moved to the
            // Customization layer.
            m_accessories[type].SendMessage("Attach", animator);
            m_accessories[type].SetLayerRecursively(LayerMask.NameToLayer("Customization"));
        }
    }

    /// <summary>
    /// sharedMaterial assigns the material asset itself, so every renderer of a part shows the same
    /// material.
    /// </summary>
    private void AssignMaterial(SkinnedMeshRenderer[] renderers, Material material)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sharedMaterial = material;
        }
    }
}
