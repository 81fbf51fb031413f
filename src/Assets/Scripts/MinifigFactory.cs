/*
 * Builds minifig GameObjects from an XML catalogue and serves the lists a customization screen
 * pages through. On singleton awake it loads the catalogue, merges each entry's unlock flag with
 * the User record, indexes entries by name, builds per-gender part and accessory tables from
 * unlocked entries, and fills a shuffled pool filtered by the current level. Create and the
 * CreateAll variants clone the minifig prefab and pass it to Outfit, which loads materials and
 * accessory prefabs by name from the characters.unity3d bundle. The customization getters only
 * read tables built at awake, so later unlocks don't appear in them until the next awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinifigFactory : SingletonBehaviour<MinifigFactory>
{
    /// <summary>
    /// XML catalogue; when unassigned, nothing is loaded and the factory holds no minifigs.
    /// </summary>
    public TextAsset asset;
    [HideInInspector]
    public Material[] materials;
    [HideInInspector]
    public GameObject[] accessories;
    public GameObject minifig;
    /// <summary>
    /// Prefab cloned by CreateCustom; it must carry a CustomMinifig component.
    /// </summary>
    public GameObject minifigCustomizable;

    [HideInInspector]
    public Dictionary<string, Material> m_materials = new Dictionary<string, Material>();
    [HideInInspector]
    public Dictionary<string, GameObject> m_accessories = new Dictionary<string,GameObject>();

    /// <summary>
    /// Catalogue entries by name; the first entry with a given name wins, and later duplicates are
    /// only logged.
    /// </summary>
    Dictionary<string, MinifigData> m_minifigs = new Dictionary<string, MinifigData>();
    /// <summary>
    /// One dictionary per MinifigPart value. Entries 0, 1 and 2 are filled from head, body and legs
    /// part names, each mapped to the material of the first unlocked minifig that used that part
    /// name.
    /// </summary>
    List<Dictionary<string, string>> m_availableParts = new List<Dictionary<string, string>>();
    /// <summary>
    /// Indexed [gender][MinifigPart] and holding material names; InitializeCustomization creates
    /// lists only for the first Length - 1 gender slots, leaving the last slot null.
    /// </summary>
    List<string>[][] m_customizationParts = new List<string> [System.Enum.GetValues(typeof(MinifigGender)).Length][];
    /// <summary>
    /// Indexed [gender][AccessoryType] and holding accessory names; every slot is created, and
    /// every type other than Head starts with an "empty" entry at index 0, meaning no accessory.
    /// </summary>
    List<string>[][] m_customizationAccessories = new List<string> [System.Enum.GetValues(typeof(MinifigGender)).Length][];

    /// <summary>
    /// Unlocked minifigs allowed in the current level, taken in order by CreateRandom.
    /// </summary>
    List<MinifigData> m_shuffleList = new List<MinifigData>();
    int m_shuffleListIndex;

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        if(null != asset)
        {
            MinifigData[] data = MinifigLoader.Load(asset);
            for(int i = 0; i < data.Length; i++)
            {
                // check if unlocked
                if(data[i].unlocked || User.Instance.GetMinifigUnlocked(data[i].name))
                {
                    data[i].unlocked = true;
                    User.Instance.SetMinifigUnlocked(data[i].name, true);
                }

                // On a duplicate name the first entry stays in the dictionary, but the duplicate
                // still reaches InitializeCustomization through data.
                if(!m_minifigs.ContainsKey(data[i].name))
                {
                    m_minifigs.Add(data[i].name, data[i]);
                }
                else
                {
                    Debug.LogError(data[i].name + " already exist !");
                }
            }

            // Runs after the loop above, so names flagged unlocked in the XML have already gone
            // through SetMinifigUnlocked before it queries GetMinifigUnlocked.
            InitializeCustomization(data);
        }

        m_shuffleList = new List<MinifigData>();
        foreach (KeyValuePair<string, MinifigData> p in m_minifigs)
        {
            if(p.Value.unlocked)
            {
                // The name filters are case-sensitive substring tests. City and Garage drop names
                // containing "arctic" or "swamp", Arctic and Swamp keep only their own, and any
                // other level keeps every unlocked minifig.
                if(Application.loadedLevelName.Equals("City") || Application.loadedLevelName.Equals("Garage"))
                {
                    if (p.Value.name.Contains ("arctic") || p.Value.name.Contains ("swamp"))
                        continue;

                    m_shuffleList.Add(p.Value);
                }
                else if(Application.loadedLevelName.Equals ("Arctic"))
                {
                    if(!p.Value.name.Contains ("arctic"))
                        continue;

                    m_shuffleList.Add(p.Value);
                }
                else if(Application.loadedLevelName.Equals ("Swamp"))
                {
                    if(!p.Value.name.Contains ("swamp"))
                        continue;

                    m_shuffleList.Add(p.Value);
                }
                else
                {
                    m_shuffleList.Add(p.Value);
                }
            }
        }

        m_shuffleList.Shuffle();
        m_shuffleListIndex = 0;
    }

    /// <summary>
    /// Returns null when the bundle yields no Material for that name; Outfit stops early on that
    /// null.
    /// </summary>
    Material LoadMaterial(string material)
    {
        // from assetbundle
        Material mat = SingletonBehaviour<AssetBundleController>.Instance.bundles["characters.unity3d"].assetBundle.Load(material, typeof(Material)) as Material;
        return mat;
    }

    GameObject LoadAccessory(string accessory)
    {
        // from assetbundle
        GameObject acc = SingletonBehaviour<AssetBundleController>.Instance.bundles["characters.unity3d"].assetBundle.Load(accessory, typeof(GameObject)) as GameObject;
        return acc;
    }

    /// <summary>
    /// Creates one minifig per catalogue entry, locked ones included, in dictionary enumeration
    /// order.
    /// </summary>
    public GameObject[] CreateAll()
    {
        List<MinifigData> dataList = new List<MinifigData>();
        foreach(KeyValuePair<string, MinifigData> p in m_minifigs)
        {
            dataList.Add(p.Value);
        }

        GameObject[] minifigz = new GameObject[dataList.Count];
        for(int i = 0; i < dataList.Count; i++)
        {
            minifigz[i] = Create (dataList[i]);
        }

        return minifigz;
    }

    /// <summary>
    /// Creates every unlocked minifig except the one named; a null or empty name excludes nothing.
    /// </summary>
    public GameObject[] CreateAllUnlockedExceptThisOne(string minifigName)
    {
        List<MinifigData> dataList = new List<MinifigData>();
        foreach(KeyValuePair<string, MinifigData> p in m_minifigs)
        {
            if(p.Value.unlocked)
            {
                if(string.IsNullOrEmpty(minifigName) || p.Key != minifigName)
                    dataList.Add(p.Value);
            }
        }
        
        GameObject[] minifigz = new GameObject[dataList.Count];
        for(int i = 0; i < dataList.Count; i++)
        {
            minifigz[i] = Create (dataList[i]);
        }
        
        return minifigz;
    }
    public GameObject[] CreateAllUnlocked()
    {
        List<MinifigData> dataList = new List<MinifigData>();
        foreach(KeyValuePair<string, MinifigData> p in m_minifigs)
        {
            if(p.Value.unlocked)
                dataList.Add(p.Value);
        }

        GameObject[] minifigz = new GameObject[dataList.Count];
        for(int i = 0; i < dataList.Count; i++)
        {
            minifigz[i] = Create (dataList[i]);
        }

        return minifigz;
    }

    /// <summary>
    /// Marks every catalogue entry, and every name in a fresh parse of the asset, as unlocked in
    /// the User record. The freshly parsed objects are then dropped, and the shuffle pool and
    /// customization tables stay as built at awake.
    /// </summary>
    public void UnlockedAllMinifigs()
    {
        if(null != asset)
        {
            MinifigData[] data = MinifigLoader.Load(asset);
            // unlock all from md
            foreach(KeyValuePair<string, MinifigData> p in m_minifigs)
            {
                p.Value.unlocked = true;
                User.Instance.SetMinifigUnlocked(p.Key, true);
            }
            // unlock all from asset
            for(int i = 0; i < data.Length; i++)
            {
                data[i].unlocked = true;
                User.Instance.SetMinifigUnlocked(data[i].name, true);
            }
        }
    }

    /// <summary>
    /// Fills count slots by walking the shuffled pool and reshuffling each time a pass ends, so
    /// minifigs repeat only when count exceeds the pool size. With a pool of 3 and count 5, the
    /// first pass fills slots 0 to 2, the index resets and the pool is reshuffled, the second pass
    /// fills slots 3 and 4, and the loop ends with one more reset and reshuffle. An empty pool
    /// returns an empty array whatever count is.
    /// </summary>
    public GameObject[] CreateRandom(int count)
    {
        if(m_shuffleList.Count <= 0)
        {
            return new GameObject [0];
        }

        GameObject[] minifigz = new GameObject[count];
        for(int i = 0; i < count; )
        {
            for( ; m_shuffleListIndex < m_shuffleList.Count && i < count; i++)
            {
                minifigz[i] = Create (m_shuffleList[m_shuffleListIndex]);
                m_shuffleListIndex++;
            }

            // Runs after every pass, including a partial last one, so each call starts from index
            // 0.
            m_shuffleListIndex = 0;
            m_shuffleList.Shuffle();
        }

        return minifigz;
    }

    /// <summary>
    /// Returns null for names not in the catalogue.
    /// </summary>
    public GameObject Create(string name)
    {
        if(m_minifigs.ContainsKey(name))
            return Create(m_minifigs[name]);

        return null;
    }

    public GameObject Create(MinifigData data)
    {
        GameObject created = Instantiate (minifig, Vector3.zero, Quaternion.identity) as GameObject;

        // outfit the minifig
        Outfit (created, data);

        return created;
    }

    /// <summary>
    /// If the material can't be loaded, it returns at once, leaving obj with its prefab materials
    /// and no accessories. Accessories are added only when obj has an Animator, which each
    /// accessory receives in its Attach message. Names that are null, empty or "empty" are skipped,
    /// as are names whose prefab does not load.
    /// </summary>
    public void Outfit(GameObject obj, MinifigData data)
    {
        Material material = LoadMaterial (data.material);
        if(null == material)
        {
            return;
        }

        SkinnedMeshRenderer[] renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        for(int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sharedMaterial = material;
        }

        Animator anim = obj.GetComponent<Animator>();
        if(null != anim)
        {
            for(int i = 0; i < data.accessories.Length; i++)
            {
                if(!string.IsNullOrEmpty(data.accessories[i].name) && !data.accessories[i].name.Equals("empty"))
                {
                    GameObject prefab = LoadAccessory(data.accessories[i].name);
                    if(null == prefab)
                        continue;

                    GameObject accessory = Instantiate (prefab) as GameObject;
                    if(!string.IsNullOrEmpty(data.accessories[i].type))
                    {
                        // The type from the XML overrides the prefab's own accessory type; this
                        // needs a MinifigAccessory component on the prefab.
                        accessory.GetComponent<MinifigAccessory>().SetTypeFromString(data.accessories[i].type);
                    }

                    // ask accessory to attach to root, if applicable
                    accessory.SendMessage("Attach", anim, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Variant for a rig without an Animator: the caller supplies the renderers to recolour and the
    /// root to search for bones. Each accessory goes onto a bone found by a name fragment chosen
    /// from its MinifigAccessory type. When no bone is found, including for types the switch does
    /// not list, the accessory is destroyed.
    /// </summary>
    public void Outfit(Transform root, SkinnedMeshRenderer[] renderers, MinifigData data)
    {
        Material material = LoadMaterial (data.material);
        if(null == material)
        {
            return;
        }
        
        for(int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sharedMaterial = material;
        }
        
        for(int i = 0; i < data.accessories.Length; i++)
        {
            if(!string.IsNullOrEmpty(data.accessories[i].name))
            {
                GameObject prefab = LoadAccessory(data.accessories[i].name);
                if(null == prefab)
                    continue;
                
                GameObject accessory = Instantiate (prefab) as GameObject;
                if(!string.IsNullOrEmpty(data.accessories[i].type))
                {
                    accessory.GetComponent<MinifigAccessory>().SetTypeFromString(data.accessories[i].type);
                }
                
                // ask accessory to attach to root, if applicable
                Transform bone = null;
                switch(accessory.GetComponent<MinifigAccessory>().type)
                {
                    case AccessoryType.Head: bone = root.SearchContains("head"); break;
                    case AccessoryType.Body: bone = root.SearchContains("spine"); break;
                    case AccessoryType.LeftFoot: bone = root.SearchContains("l foot"); break;
                    case AccessoryType.LeftHand: bone = root.SearchContains("l forearm"); break;
                    case AccessoryType.RightFoot: bone = root.SearchContains("r foot"); break;
                    case AccessoryType.RightHand: bone = root.SearchContains("r forearm"); break;
                }
                
                if(null == bone)
                {
                    Destroy(accessory);
                }
                else
                {
                    accessory.SendMessage ("AttachToBone", bone, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Skips entries whose IsDefault is true, so the result can be shorter than data and its
    /// indexes need not match.
    /// </summary>
    public GameObject[] CreateCustom(CustomMinifigData[] data)
    {
        List<GameObject> list = new List<GameObject> ();

        for(int i = 0; i < data.Length; i++)
        {
            if(!data[i].IsDefault())
                list.Add (CreateCustom(data[i]));
        }

        return list.ToArray ();
    }

    /// <summary>
    /// Clones the customizable prefab and hands the saved data to its CustomMinifig through Import.
    /// </summary>
    public GameObject CreateCustom(CustomMinifigData data)
    {
        GameObject created = Instantiate(minifigCustomizable) as GameObject;
        CustomMinifig minifig = created.GetComponent<CustomMinifig>();
        minifig.Import(data);
        return created;
    }

    /// <summary>
    /// Builds the customization tables from unlocked minifigs only. Each part name or accessory
    /// name is taken from the first unlocked minifig that uses it, and later ones are ignored. A
    /// part adds the minifig's material, not the part name, to the gender lists. A Universel part
    /// or accessory goes into both slot 0 and slot 1.
    /// </summary>
    void InitializeCustomization(MinifigData[] minifigs)
    {
        HashSet<string> accessories_names = new HashSet<string>();

        for(int i = 0; i < System.Enum.GetValues(typeof(MinifigPart)).Length; i++)
            m_availableParts.Add (new Dictionary<string, string>());

        for(int i = 0; i < System.Enum.GetValues(typeof(MinifigGender)).Length - 1; i++)
        {
            m_customizationParts[i] = new List<string> [System.Enum.GetValues(typeof(MinifigPart)).Length];
            for(int j = 0; j < m_customizationParts[i].Length; j++)
            {
                m_customizationParts[i][j] = new List<string>();
            }
        }

        for(int i = 0; i < m_customizationAccessories.Length; i++)
        {
            m_customizationAccessories[i] = new List<string> [System.Enum.GetValues(typeof(AccessoryType)).Length];
            for(int j = 0; j < m_customizationAccessories[i].Length; j++)
            {
                m_customizationAccessories[i][j] = new List<string>();
                if(j != (int)AccessoryType.Head)
                    m_customizationAccessories[i][j].Add("empty");
            }
        }

        for(int i = 0; i < minifigs.Length; i++)
        {
            MinifigData minifig = minifigs[i];

            // are we unlocked ? only add then
            if(User.Instance.GetMinifigUnlocked(minifig.name))
            {
                ////////////////
                // initialize parts
                if(!m_availableParts[0].ContainsKey(minifig.customization.head.name))
                {
                    m_availableParts[0].Add(minifig.customization.head.name, minifig.material);
                    MinifigGender gender = GetGender(minifig.customization.head.gender);
                    if(MinifigGender.Universel == gender)
                    {
                        m_customizationParts[0][(int)MinifigPart.Head].Add(minifig.material);
                        m_customizationParts[1][(int)MinifigPart.Head].Add(minifig.material);
                    }
                    else m_customizationParts[(int)gender][(int)MinifigPart.Head].Add(minifig.material);
                }

                if(!m_availableParts[1].ContainsKey(minifig.customization.body.name))
                {
                    m_availableParts[1].Add(minifig.customization.body.name, minifig.material);
                    MinifigGender gender = GetGender(minifig.customization.body.gender);
                    if(MinifigGender.Universel == gender)
                    {
                        m_customizationParts[0][(int)MinifigPart.Body].Add(minifig.material);
                        m_customizationParts[1][(int)MinifigPart.Body].Add(minifig.material);
                    }
                    else m_customizationParts[(int)gender][(int)MinifigPart.Body].Add(minifig.material);
                }

                if(!m_availableParts[2].ContainsKey(minifig.customization.legs.name))
                {
                    m_availableParts[2].Add(minifig.customization.legs.name, minifig.material);
                    MinifigGender gender = GetGender(minifig.customization.legs.gender);
                    if(MinifigGender.Universel == gender)
                    {
                        m_customizationParts[0][(int)MinifigPart.Legs].Add(minifig.material);
                        m_customizationParts[1][(int)MinifigPart.Legs].Add(minifig.material);
                    }
                    else m_customizationParts[(int)gender][(int)MinifigPart.Legs].Add(minifig.material);
                }
                
                ////////////////
                // initialize accessories

                foreach(AccessoryData o in minifig.accessories)
                {
                    // Names go into the set before the empty checks, so each name, empty ones
                    // included, is looked at only once.
                    if(!accessories_names.Contains(o.name))
                    {
                        accessories_names.Add(o.name);

                        if(string.IsNullOrEmpty(o.name) || o.name.Equals("empty"))
                            continue;

                        GameObject prefab = LoadAccessory(o.name);
                        if(null == prefab)
                            continue;

                        MinifigGender gender = GetGender(o.gender);
                        // The type comes from the prefab, not from the XML type attribute, and
                        // picks the list the name joins.
                        AccessoryType type = prefab.GetComponent<MinifigAccessory>().type;

                        if(MinifigGender.Universel == gender)
                        {
                            m_customizationAccessories[0][(int)type].Add(o.name);
                            m_customizationAccessories[1][(int)type].Add(o.name);
                        }
                        else m_customizationAccessories[(int)gender][(int)type].Add(o.name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Exact, case-sensitive match: "M" gives Male, "F" gives Female, and anything else, null and
    /// lower case included, gives Universel.
    /// </summary>
    public MinifigGender GetGender(string gender)
    {
        if("M" == gender)
        {
            return MinifigGender.Male;
        }
        else if("F" == gender)
        {
            return MinifigGender.Female;
        }
        else
        {
            return MinifigGender.Universel;
        }
    }

    public bool Exists(string minifig)
    {
        return m_minifigs.ContainsKey(minifig);
    }

    /// <summary>
    /// Returns -1 when part falls outside the gender's part array.
    /// </summary>
    public int GetCustomizationMaterialCount(MinifigGender gender, MinifigPart part)
    {
        int i = (int)part;
        if(i < 0 || i >= m_customizationParts[(int)gender].Length)
            return -1;

        return m_customizationParts[(int)gender][(int)part].Count;
    }

    /// <summary>
    /// Position of material in the gender's list for part, or -1 when part is out of range or the
    /// material is not listed.
    /// </summary>
    public int GetIndexForCustomizationMaterial(MinifigGender gender, MinifigPart part, string material)
    {
        int i = (int)part;
        if(i < 0 || i >= m_customizationParts[(int)gender].Length)
            return -1;

        return System.Array.IndexOf (m_customizationParts[(int)gender][(int)part].ToArray(), material);
    }

    /// <summary>
    /// gender only feeds the range check. The lookup uses the shared part-name table, so it returns
    /// the material of the first unlocked minifig with that part name, or null.
    /// </summary>
    public string GetCustomizationMaterialFromPartName(MinifigGender gender, MinifigPart part, string partName)
    {
        int i = (int)part;
        if(i < 0 || i >= m_customizationParts[(int)gender].Length)
            return null;

        if(m_availableParts[(int)part].ContainsKey(partName))
            return m_availableParts[(int)part][partName];

        return null;
    }

    /// <summary>
    /// Reverse lookup by linear scan; if several part names share a material, the one the
    /// dictionary enumerates first is returned. Returns null when nothing matches or part is out of
    /// range.
    /// </summary>
    public string GetCustomizationPartNameFromMaterial(MinifigGender gender, MinifigPart part, string material)
    {
        int i = (int)part;
        if(i < 0 || i >= m_customizationParts[(int)gender].Length)
            return null;

        foreach(KeyValuePair<string, string> k in m_availableParts[(int)part])
        {
            if(k.Value.Equals (material))
            {
                return k.Key;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null for an index outside the list; otherwise returns whatever LoadMaterial yields.
    /// </summary>
    public Material GetCustomizationMaterial(MinifigGender gender, MinifigPart part, int index)
    {
        if(index < 0 || index >= m_customizationParts[(int)gender][(int)part].Count)
            return null;

        string material = m_customizationParts[(int)gender][(int)part][index];
        return LoadMaterial(material);
    }

    /// <summary>
    /// The count includes the leading "empty" entry for every type but Head.
    /// </summary>
    public int GetCustomizationAccessoryCount(MinifigGender gender, AccessoryType type)
    {
        return m_customizationAccessories[(int)gender][(int)type].Count;
    }

    public int GetIndexForCustomizationAccessory(MinifigGender gender, AccessoryType type, string accessory)
    {
        return System.Array.IndexOf (m_customizationAccessories[(int)gender][(int)type].ToArray(), accessory);
    }

    /// <summary>
    /// Returns null both for an out-of-range index and for the "empty" entry, so callers can't tell
    /// these apart from the result.
    /// </summary>
    public GameObject GetCustomizationAccessory(MinifigGender gender, AccessoryType type, int index)
    {
        if(index >= m_customizationAccessories[(int)gender][(int)type].Count || index < 0)
            return null;

        string accessory = m_customizationAccessories[(int)gender][(int)type][index];
        if (accessory.Equals ("empty")) return null;
        return LoadAccessory(accessory);
    }
}
