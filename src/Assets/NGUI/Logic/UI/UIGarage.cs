/*
 * Builds the garage screen: a row of category icons and a grid of 3D vehicle thumbnails. It keeps
 * the toggles, lock overlay, customization badges and arrows in step with the chosen category and
 * vehicle. Awake registers the Messenger listeners, gathers scene components, sorts the badges,
 * builds the category icons and then one vehicle icon per vehicle of every category. Start applies
 * the saved vehicle one frame later. A category choice runs ScaleOnSelected, UpdateVehiclesMenu,
 * OnSelectIcon and OnSelectVehicle, which calls Locked and OnChangeVehicle(0). The public methods
 * grey out icons and disable their colliders to restrict what can be picked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIGarage : MonoBehaviour
{
    /// <summary>
    /// Parent of the vehicle icons of every category; only the current category's icons are kept
    /// active.
    /// </summary>
    public UIGrid gridVehicules;
    public UIGrid gridCategories;
    /// <summary>
    /// Instantiated once per non-null category; it must carry UICategoryIcon, UIToggle and
    /// CategoryIcon components.
    /// </summary>
    public Object prefabsCategory;
    /// <summary>
    /// Instantiated once per vehicle; it must carry UIVehicleIcon, UIToggle, VehicleIcon and
    /// UIGridIndex components.
    /// </summary>
    public GameObject prefabVehicule;
    /// <summary>
    /// Overlay shown when the selected customization is locked; its UIDecals component is cached in
    /// Awake.
    /// </summary>
    public GameObject UILocked;

    VehicleType currentCategory;
    string currentVehicle;
    UIDecals m_decals;
    VehicleCategory[] m_vehicleCategories;
    /// <summary>
    /// Sorted by type in Awake, so badge a stands for custom a - 1 and badge 0 has no custom.
    /// </summary>
    UICustom[] m_customBadge;
    UIGridShift m_gridShift;
    SpringPanel m_springPanel;
    UIArrowGarage[] m_arrows;

    public Vector3 scaleSelectedCategory = new Vector3(1.2f, 1.2f, 1.2f);

    /// <summary>
    /// Per category, maps a vehicle name to its icon; every index from 1 gets an entry, even a null
    /// category, so a lookup by currentCategory finds an empty map.
    /// </summary>
    Dictionary<VehicleType, Dictionary<string, VehicleIcon>> m_icones = new Dictionary<VehicleType, Dictionary<string, VehicleIcon>>();
    Dictionary<VehicleType, CategoryIcon> iconeCategory = new Dictionary<VehicleType, CategoryIcon>();
    /// <summary>
    /// -1 means no previous category; UpdateVehiclesMenu then hides every other category's icons
    /// rather than one category's.
    /// </summary>
    VehicleType m_previousCategory = (VehicleType)(-1);

	void Awake()
    {
        Messenger<VehicleType>.AddListener("SelectCategory", OnSelectCategory);
        Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);
        Messenger<int>.AddListener("OnChangeVehicle", OnChangeVehicle);

        m_decals = UILocked.GetComponent<UIDecals>();
        m_gridShift = GetComponentInChildren<UIGridShift>();
        m_springPanel = gridCategories.transform.parent.GetComponent<SpringPanel>();
        m_arrows = FindObjectsOfType(typeof(UIArrowGarage)) as UIArrowGarage[];
        m_vehicleCategories = SingletonBehaviour<VehiclePartController>.Instance.GetVehicleCategories();
        m_customBadge = FindObjectsOfType(typeof(UICustom)) as UICustom[];

        // Swaps whenever a's type is below b's, for every pair in both orders, which leaves the
        // array ascending: [2,1] swaps at a=1, b=0 and becomes [1,2].
        for (int a = 0; a < m_customBadge.Length; a++)
        {
            for (int b = 0; b < m_customBadge.Length; b++)
            {
                if ((int)m_customBadge[a].type < (int)m_customBadge[b].type)
                {
                    UICustom temp = m_customBadge[a];
                    m_customBadge[a] = m_customBadge[b];
                    m_customBadge[b] = temp;
                }
            }
        }

        // Clamps the saved category to 1..Length, so a saved 0 becomes 1.
        currentCategory = (VehicleType)Mathf.Clamp((int)SingletonBehaviour<User>.Instance.garage.category, 1, m_vehicleCategories.Length);
        // Category icons must exist before OnSelectCategory scales and toggles them.
        // OnSelectCategory replaces currentVehicle with the category default, so the saved vehicle
        // is read back afterwards.
        CreateCategoryMenu();
        OnSelectCategory(currentCategory);
        currentVehicle = SingletonBehaviour<User>.Instance.garage.vehicle;
        CreateVehicleMenu(m_vehicleCategories);
        UpdateVehiclesMenu(currentCategory);
    }

	void Start ()
    {
        // Started by name, so the string must match the coroutine method.
        StartCoroutine("OnSelectedVehicle");
	}

    IEnumerator OnSelectedVehicle()
    {
        // Waits one frame so the saved selection is applied after the grids built in Awake have
        // been set up.
        yield return 0;
        currentVehicle = SingletonBehaviour<User>.Instance.garage.vehicle;
        OnSelectIcon(currentVehicle);
        OnSelectVehicle(currentVehicle);
    }

    void OnSelectIcon(string name)
    {
        gameObject.GetComponentInChildren<UIGridShift>().Reset();
        // A null or empty name falls back to the category's default vehicle.
        if (string.IsNullOrEmpty(name))
        {
            name = SingletonBehaviour<VehiclePartController>.Instance.GetDefaultVehicleForCategory(currentCategory);
        }
        if (m_icones.ContainsKey(currentCategory))
        {
            // Turns on only the toggle whose key matches; an unknown name leaves every toggle off.
            foreach (KeyValuePair<string, VehicleIcon> item in m_icones[currentCategory])
            {
                if (item.Key == name)
                {
                    item.Value.gameObject.GetComponent<UIToggle>().value = true;
                }
                else
                {
                    item.Value.gameObject.GetComponent<UIToggle>().value = false;
                }
            }
        }
    }

    void CreateCategoryMenu()
    {
        // Indexes m_vehicleCategories with each enum value from 1, so the array must have at least
        // as many entries as VehicleType has values.
        for (int i = 1; i < System.Enum.GetValues(typeof(VehicleType)).Length; i++)
        {
            if(m_vehicleCategories[i] != null)
            {
                GameObject prefabIcon = Instantiate(prefabsCategory) as GameObject;
                prefabIcon.name = (i - 1).ToString() + ") " + ((VehicleType)i).ToString();
                // The sprite comes from MinigamesIcon at i - 1, so VehicleType 1 uses
                // smallPoliceIcon; both enums must stay in the same order.
                prefabIcon.GetComponent<UICategoryIcon>().categoryIcon.spriteName = ((MinigamesIcon)(i - 1)).ToString();
                // Group 2 makes the category toggles exclusive among themselves and apart from the
                // vehicle toggles in group 1.
                prefabIcon.GetComponent<UIToggle>().group = 2;
                prefabIcon.transform.parent = gridCategories.transform;
                prefabIcon.transform.localScale = Vector3.one;
                prefabIcon.transform.localPosition = Vector3.zero;
                // Removes the prefab's own panel so its widgets fall under the grid's panel.
                Destroy(prefabIcon.GetComponent<UIPanel>());
                
                var vehicle = prefabIcon.GetComponent<CategoryIcon>();
                vehicle.vehicleType = (VehicleType)i;
                iconeCategory.Add(vehicle.vehicleType, vehicle);
            }
        }
        gridCategories.Reposition();
        // Adds the centering component on first use. autoSelect and Recenter snap the category row
        // to a child.
        UICenterOnChildCustom center = gridCategories.gameObject.GetOrAddComponent<UICenterOnChildCustom>();
        center.autoSelect = true;
        center.Recenter();
    }

    void ScaleOnSelected(VehicleType type)
    {
        // Resets every icon to unit scale first; a type without an icon leaves all of them
        // unscaled.
        foreach (KeyValuePair<VehicleType, CategoryIcon> item in iconeCategory)
        {
            item.Value.transform.localScale = Vector3.one;
        }
        if (iconeCategory.ContainsKey(type))
        {
            iconeCategory[type].transform.localScale = scaleSelectedCategory;
        }
    }

    void OnSelectCategory(VehicleType type)
    {
        ScaleOnSelected(type);
        if (m_springPanel)
        {
            // Slides the category row so that the x offset falls by one cell per category: with
            // cellWidth 100 and type 2 the target is 186 - 200 = -14.
            m_springPanel.target = new Vector3(186f - (int)type * gridCategories.cellWidth, 0, 0);
            m_springPanel.enabled = true;
        }
        currentCategory = type;
        // Changing category always drops the previous vehicle for the category's default.
        currentVehicle = SingletonBehaviour<VehiclePartController>.Instance.GetDefaultVehicleForCategory(type);
        UpdateVehiclesMenu(currentCategory);

        foreach (KeyValuePair<VehicleType, CategoryIcon> item in iconeCategory)
        {
            if (item.Key == type)
            {
                item.Value.gameObject.GetComponent<UIToggle>().value = true;
            }
            else
            {
                item.Value.gameObject.GetComponent<UIToggle>().value = false;
            }
        }
        OnSelectIcon(currentVehicle);
        OnSelectVehicle(currentVehicle);
    }

    void OnSelectVehicle(string vehicle)
    {
        // Picking a vehicle always resets the customization index to 0, the base vehicle.
        currentVehicle = vehicle;
        Locked(currentVehicle);
        OnChangeVehicle(0);
    }

    /// <summary>
    /// Index 0 is the base vehicle and index n ≥ 1 is customs[n - 1]. The method only acts on the
    /// vehicle in the current category whose name equals currentVehicle; if none matches, nothing
    /// changes.
    /// </summary>
    void OnChangeVehicle(int index)
    {
        var category = m_vehicleCategories[(int)currentCategory];
        if (category == null) return;

        List<VehicleData> vehicles = category.GetCombinedVehicleList();
        for(int i =0;i< vehicles.Count; i++)
        {
            if(vehicles[i].name == currentVehicle)
            {
                if (vehicles[i].unlocked)
                {
                    // For index 2 this checks customs[1]; with a single custom, Count 1 > 1 fails
                    // and the overlay is hidden.
                    if (vehicles[i].customs.Count > index - 1 && index > 0 && !vehicles[i].customs[index - 1].unlocked)
                    {
                        UILocked.SetActive(true);
                        m_decals.SetVehicle(currentVehicle, index);
                    }
                    else
                    {
                        UILocked.SetActive(false);
                    }

                    for (int a = 0; a < m_customBadge.Length; a++)
                    {
                        // Badge a shows when custom a - 1 exists and is locked; badge 0 is always
                        // hidden.
                        if (vehicles[i].customs.Count > a - 1 && a != 0 && !vehicles[i].customs[a - 1].unlocked)
                        {
                            m_customBadge[a].gameObject.SetActive(true);
                        }
                        else
                        {
                            m_customBadge[a].gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // A locked vehicle hides the overlay and every badge, whatever the index.
                    UILocked.SetActive(false);
                    for (int a = 0; a < m_customBadge.Length; a++)
                    {
                        m_customBadge[a].gameObject.SetActive(false);
                    }
                }
                // The customization arrows only appear when the vehicle has at least one custom.
                if (vehicles[i].customs.Count == 0)
                {
                    for (int a = 0; a < m_arrows.Length; a++)
                    {
                        m_arrows[a].gameObject.SetActive(false);
                    }
                }
                else
                {
                    for (int a = 0; a < m_arrows.Length; a++)
                    {
                        m_arrows[a].gameObject.SetActive(true);
                    }
                }
            } 
        }
    }
    
    void UpdateVehiclesMenu(VehicleType category)
    {
        // Picks which icons to hide before the requested category's icons are shown.
        if (m_previousCategory != (VehicleType)(-1))
        {
            foreach (KeyValuePair<string, VehicleIcon> item in m_icones[m_previousCategory])
            {
                item.Value.transform.parent = null;
                item.Value.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (KeyValuePair<VehicleType, Dictionary<string, VehicleIcon>> items in m_icones)
            {
                if (items.Key != category)
                {
                    foreach (KeyValuePair<string, VehicleIcon> item in items.Value)
                    {
                        item.Value.gameObject.SetActive(false);
                    } 
                }
            } 
        }

        if (m_icones.ContainsKey(category))
        {
            foreach (KeyValuePair<string, VehicleIcon> item in m_icones[category])
            {
                item.Value.gameObject.SetActive(true);
            } 
        }
        // Repositions after the activation changes so the grid lays out only the active icons,
        // then refreshes the shift arrows.
        gridVehicules.Reposition();
        m_gridShift.InitializeArrows();
    }

    void CreateVehicleMenu(VehicleCategory[] categories)
    {
        if (categories == null) return;
        for (int j = 1; j < categories.Length; ++j)
        {

            // The empty map is added before the null check so that Create3DGUIObject and later
            // lookups always find the key.
            m_icones.Add((VehicleType)j, new Dictionary<string, VehicleIcon>());
            if (categories[j] != null)
            {
                var vehicles = categories[j].GetCombinedVehicleList();
                // Stays empty unless the game runs as the lite version.
                var gameLite = new Dictionary<string, bool>();
                if (GameController.IsLite())
                {
                    gameLite = SingletonBehaviour<LiteVersionController>.Instance.GetVehicles;
                }
                for (int i = 0; i < vehicles.Count; ++i)
                {
                    var obj = Create3DGUIObject(vehicles[i].name, (VehicleType)j);
                    var gridIndex = obj.GetComponent<UIGridIndex>();
                    // The index is the vehicle's position in the category's combined list.
                    gridIndex.index = i;
                    if (!vehicles[i].unlocked)
                    {
                        // Locked vehicles are blackened by VehicleLocker and tinted grey.
                        obj.AddComponent<VehicleLocker>().SetLocked(Color.black);
                        if (GameController.IsLite())
                        {
                            // Requires a "LiteVersion/LiteVersion" child on the prefab; its sprite
                            // is hidden for vehicles listed in the lite map and shown otherwise.
                            var door = obj.transform.FindChild("LiteVersion/LiteVersion");
                            obj.transform.FindChild("LiteVersion").GetComponent<UIPanel>().enabled = true;
                            if (gameLite.ContainsKey(vehicles[i].name))
                            {
                                door.GetComponentInChildren<UISprite>().enabled = false;
                            }
                            else
                            {
                                door.GetComponentInChildren<UISprite>().enabled = true;
                            }
                        }
                        if (GameController.IsLite())
                        {
                            obj.SetColor(Color.gray, "Selected", "LiteVersion");
                        }
                        else
                        {
                            obj.SetColor(Color.gray, "Selected");
                        }
                    }
                    // Categories with five vehicles or fewer lose drag scrolling.
                    if (vehicles.Count <= 5)
                    {
                        Destroy(obj.GetComponent<UIDragScrollView>());
                    }
                }
            }
        }
        // Recentering waits a frame so the grid has laid out its new children.
        StartCoroutine("RecenterGrid");
    }

    IEnumerator RecenterGrid()
    {
        yield return 0;
        gridVehicules.gameObject.GetOrAddComponent<UICenterOnChild>().Recenter();
    }
    #region 3DGUI

    /// <summary>
    /// Instantiates an icon, places a scaled 3D model of the vehicle under the icon's position
    /// anchor, and registers the icon under its name in m_icones for the category.
    /// </summary>
    GameObject Create3DGUIObject(string _name, VehicleType category)
    {
        var obj = Instantiate(prefabVehicule) as GameObject;
        var script = obj.GetComponent<UIVehicleIcon>();
        var vehicle3D = SingletonBehaviour<VehicleFactory>.Instance.Create(_name, false);
        if (vehicle3D)
        {
            var meshRenderers = vehicle3D.GetComponentsInChildren<MeshRenderer>();
            // The model is reset to the origin with no rotation so its renderer bounds are
            // measured axis-aligned.
            vehicle3D.transform.position = Vector3.zero;
            vehicle3D.transform.rotation = Quaternion.identity;

            // The bounds start as a zero-size box at the origin, so the origin is always inside
            // the result.
            Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
            for (int i = 0; i < meshRenderers.Length; ++i)
            {
                // Shadow meshes are left out so they don't enlarge the measured size.
                if (meshRenderers[i].name.ToLower().Contains("shadow"))
                {
                    continue;
                }
                bounds.Encapsulate(meshRenderers[i].bounds);
            }

            // Fits the model in a 100-wide, 75-tall box: 4 wide and 2 tall gives 25 and 37.5, so
            // the scale is 25. A zero height makes ratio2 infinite, so the width ratio wins.
            float ratio1 = 100/ Mathf.Max(bounds.size.x, bounds.size.z); // En largeur
            float ratio2 = 75 / bounds.size.y; // En Hauteur
            vehicle3D.transform.parent = script.position.transform;
            vehicle3D.transform.forward *= -1;
            vehicle3D.transform.localPosition = Vector3.up*10;
            vehicle3D.transform.localRotation = Quaternion.identity;
            // Yaws 225 degrees and then pitches -30 degrees for an angled view.
            vehicle3D.transform.Rotate(new Vector3(0, 225, 0 ));
            vehicle3D.transform.Rotate(new Vector3(-30, 0, 0));
            // This layer is the one UIInteraction raycasts against.
            vehicle3D.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
            vehicle3D.transform.localScale = Vector3.one*Mathf.Min(ratio1, ratio2);
            vehicle3D.SetActive(true);
        }
        obj.GetComponent<UIToggle>().group = 1;
        Destroy(obj.GetComponentInChildren<Rigidbody>());
        obj.transform.parent = gridVehicules.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        var vehicle = obj.GetComponent<VehicleIcon>();
        vehicle.vehicle = _name;
        Destroy(obj.GetComponent<UIPanel>());
        // Dictionary.Add throws if the same vehicle name appears twice in one category.
        m_icones[category].Add(_name, vehicle);
        return obj;
    }

    #endregion

    /// <summary>
    /// Shows the progress widget only on the icon that is both the category's current vehicle and
    /// the selected one. Every other icon's widget is left as it was.
    /// </summary>
    void Locked(string vehicle)
    {
        // Looks up currentCategory directly, so that category must already have an icon.
        iconeCategory[currentCategory].GetComponent<UIToggle>().startsActive = true;
        var category = m_vehicleCategories[(int)currentCategory];
        if (category != null && category.GetCurrent() != null)
        {
            string current = category.GetCurrent().name;
            if (m_icones.ContainsKey(currentCategory))
            {
                foreach (KeyValuePair<string, VehicleIcon> item in m_icones[currentCategory])
                {
                    UIVehicleIcon icon = item.Value.GetComponent<UIVehicleIcon>();
                    if (icon != null && item.Key == current)
                    {
                        if (item.Key == vehicle)
                        {
                            icon.UIProgress.SetActive(true);
                            icon.SetProgress(category.count, category.GetCurrent().cost, currentCategory);
                        }
                        else
                        {
                            icon.UIProgress.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaves only unlocked vehicles of the current category clickable, turns off their drag
    /// scrolling and greys out the locked ones.
    /// </summary>
    public void SetSolo()
    {
        if (m_icones.ContainsKey(currentCategory))
        {
            foreach (KeyValuePair<string, VehicleIcon> item in m_icones[currentCategory])
            {
                bool unlocked = SingletonBehaviour<VehiclePartController>.Instance.IsUnlocked(item.Key);
                item.Value.GetComponent<BoxCollider>().enabled = unlocked;

                UIDragScrollView scroll = item.Value.gameObject.GetComponent<UIDragScrollView>();
                if (scroll)
                {
                    scroll.enabled = false;
                }
                if (!unlocked)
                {
                    item.Value.gameObject.SetColor(Color.gray, "Selected");
                }
            }
        }
    }

    /// <summary>
    /// Disables clicking and drag scrolling on every vehicle icon of the current category and greys
    /// them all.
    /// </summary>
    public void LockedAllVehicleIcons()
    {
        if (m_icones.ContainsKey(currentCategory))
        {
            foreach (KeyValuePair<string, VehicleIcon> item in m_icones[currentCategory])
            {
                UIDragScrollView scroll = item.Value.gameObject.GetComponent<UIDragScrollView>();
                if (scroll)
                {
                    scroll.enabled = false;
                }
                item.Value.GetComponent<BoxCollider>().enabled = false;
                item.Value.gameObject.SetColor(Color.gray, null);
            }
        }
    }

    /// <summary>
    /// Only the named vehicle stays clickable; a name that isn't in the category disables all of
    /// them.
    /// </summary>
    public void SetSolo(string vehicle)
    {
        if (m_icones.ContainsKey(currentCategory))
        {
            foreach (KeyValuePair<string, VehicleIcon> item in m_icones[currentCategory])
            {
                bool lockedVehicle = (vehicle == item.Key);
                item.Value.GetComponent<BoxCollider>().enabled = lockedVehicle;

                UIDragScrollView scroll = item.Value.GetComponent<UIDragScrollView>();
                if (scroll)
                {
                    scroll.enabled = false;
                }
                if (!lockedVehicle)
                {
                    item.Value.gameObject.SetColor(Color.gray, "Selected");
                }
            }
        }
    }

    /// <summary>
    /// Runs only when category &lt; Length. Every category icon loses its collider, the chosen one
    /// included, and all but the chosen one are greyed.
    /// </summary>
    public void SetCategorySolo(int category)
    {
        if (m_vehicleCategories.Length > category)
        {
            for (int i = 1; i < m_vehicleCategories.Length; ++i)
            {
                if (iconeCategory.ContainsKey((VehicleType)i))
                {
                    UIDragScrollView scroll = iconeCategory[(VehicleType)i].gameObject.GetComponent<UIDragScrollView>();
                    if (scroll)
                    {
                        scroll.enabled = false;
                    }
                    iconeCategory[(VehicleType)i].gameObject.collider.enabled = false;

                    if (category != i)
                    {
                        iconeCategory[(VehicleType)i].gameObject.SetColor(Color.gray, "Selected");
                    }
                }
            }
        }
    }

    public void LockedAllCategoryIcons()
    {
        // Only indexes with a built icon are touched; null categories have none.
        for (int i = 1; i < m_vehicleCategories.Length; ++i)
        {
            if (iconeCategory.ContainsKey((VehicleType)i))
            {
                UIDragScrollView scroll = iconeCategory[(VehicleType)i].gameObject.GetComponent<UIDragScrollView>();
                if (scroll)
                {
                    scroll.enabled = false;
                }
                iconeCategory[(VehicleType)i].gameObject.collider.enabled = false;
                iconeCategory[(VehicleType)i].gameObject.SetColor(Color.gray, null);
            }
        }
    }

    void OnDestroy()
    {
        // Removes the three listeners added in Awake, with the same names and handlers.
        Messenger<VehicleType>.RemoveListener("SelectCategory", OnSelectCategory);
        Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
        Messenger<int>.RemoveListener("OnChangeVehicle", OnChangeVehicle);
    }

    /// <summary>
    /// Each name is a sprite name; its value is the VehicleType value minus 1.
    /// </summary>
    enum MinigamesIcon
    {
        smallPoliceIcon = 0,
        smallFirefighterIcon = 1,
        smallCoastguardIcon = 2,
        smallAirplaneIcon = 3,
        smallGVIcon = 4,
        arcticIcon = 5,
        smallTrainIcon = 6,
        smallSwampIcon = 7,
        smallDemolitionIcon = 8,
        smallDeepSeaIcon = 9,
        smallSpaceIcon = 10,
    }
}
