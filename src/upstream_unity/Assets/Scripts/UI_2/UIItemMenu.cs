/*
 * Builds and drives the item construction menu: one toggle button per item from ItemController,
 * plus a leading remove button with an empty item name. OnEnable publishes the instance through
 * s_instance, and most static methods do nothing when no instance is enabled. CreateIcons runs
 * once from Start and fills m_icons by item name. SetTarget then filters those icons to what the
 * target lot allows and selects the button for the lot's current prop. SetSolo, SetEnable and
 * SetDisabled change which buttons take clicks and how they are tinted.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class UIItemMenu : UILotMenu
{
	public GameObject itemIcon;
	
	private UIGrid m_grid;
	private UIGridShift m_gridShift;
	
	/// <summary>
	/// Maps item name to button. The remove button is kept out of it, so FilterIcons and the drag
	/// check in CreateIcons never touch that button.
	/// </summary>
	private Dictionary<string, GameObject> m_icons = new Dictionary<string, GameObject>();
	
	private static UIItemMenu s_instance = null;

	protected override void Awake()
	{
		base.Awake();
		
		m_grid = GetComponentInChildren<UIGrid>();
		m_gridShift = GetComponentInChildren<UIGridShift>();
	}
	
	protected override void Start()
	{
		base.Start();
		
		CreateIcons();
	}
	
	void OnEnable()
	{
		// We really need a UIMenu.Awake that would be called before UILabel.Awake.
		// Since that isn't doable, the next best thing is to make it a singleton, which gives us
		// guaranteed access.
		s_instance = this;
		RegisterMenu(this);
	}
	
	void OnDisable()
	{
		UnregisterMenu(this);
		s_instance = null;
	}
	
	#region File Static Methods
	
	public static void Show()
	{
		if(s_instance)
			ShowMenu(s_instance);
	}
	
	public static void Hide()
	{
		if(s_instance)
			HideMenu(s_instance);
	}
	
    /// <summary>
    /// Unlike Show and Hide, this method and the next three read s_instance directly, so they must
    /// only be called while a menu is enabled.
    /// </summary>
    public static void SetCloseButtonEnabled(bool b) {
        s_instance.unselect.SetInputEnabled(b);
    }

    public static void SetConfirmButtonEnabled(bool b) {
        s_instance.confirm.SetInputEnabled(b);
    }

    public static UILotInputUnselect GetCloseButton() {
        return s_instance.unselect;
    }

    public static UIConfirmConstruction GetConfirmButton() {
        return s_instance.confirm;
    }
	
	public static void SetTarget(GameObject target)
	{
		if(s_instance)
		{
			// The target must have an ItemLot in its children; the lot's mask and footprint decide
			// which item icons stay visible.
			ItemLot lot = target.GetComponentInChildren<ItemLot>();
			
			s_instance.FilterIcons(lot.mask, lot.width, lot.depth);
			
			UIConfirmConstruction confirm = s_instance.GetComponentInChildren<UIConfirmConstruction>();
			confirm.target = target;
			
			ItemProp prop = target.GetComponentInChildren<ItemProp>();
			
			s_instance.GetComponentInChildren<UIGridShift>().Reset();
			
			UIItemConstructButton[] buttons = s_instance.gameObject.GetComponentsInChildren<UIItemConstructButton>();
			foreach(UIItemConstructButton button in buttons)
			{
				// A target with no ItemProp selects the remove button, the only button with an
				// empty name. Otherwise the button whose item name equals the prop's GameObject
				// name is selected.
				if(!prop)
				{
					if (string.IsNullOrEmpty(button.itemName))
						button.GetComponent<UIToggle>().value = true;				
				}
				else if(prop.name == button.itemName)
					button.GetComponent<UIToggle>().value = true;
				
				button.target = target;
				button.UpdateVisuals(0);
			}
		}
	}
	
	/// <summary>
	/// Sets the specified item as being the only available option.
	/// Usually this is for toggling a quickly between items
	/// </summary>
	/// <param name="itemName">Item name.</param>
	public static void SetSolo(string itemName)
	{
		if(s_instance)
		{
			UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();
			foreach(UIItemConstructButton button in buttons)
			{
				// The remove button has an empty name, so it is greyed and disabled here unless
				// itemName is empty too.
				if(button.itemName != itemName)
				{
					button.GetComponent<BoxCollider>().enabled = false;
					button.gameObject.SetColor(Color.gray, "Selected" );
				}
				else
				{
					button.GetComponent<BoxCollider>().enabled = true;
					UIDragScrollView dragScroll = button.GetComponent<UIDragScrollView>();
					if(dragScroll)
						dragScroll.enabled = false;
					button.gameObject.SetColor(Color.white, "Selected");
				}
			}
		}
	}
	
	/// <summary>
	/// Sets all icons to be active
	/// </summary>
	public static void SetEnable()
	{
		if(s_instance)
		{
			UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();
			foreach(UIItemConstructButton button in buttons)
			{
				button.GetComponent<BoxCollider>().enabled = true;
				
				// Colliders are turned back on for every button, but only item buttons get their
				// colours back, and sprites named Selected keep their colour.
				if(!String.IsNullOrEmpty(button.itemName))
				{
					UISprite[] sprites = button.GetComponentsInChildren<UISprite>();
					foreach(UISprite s in sprites)
					{
						if (s.name != "Selected")
						{
							s.color = Color.white;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets all icons to be inactive
	/// </summary>
	public static void SetDisabled()
	{
		if(s_instance)
		{
			UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();
			foreach(UIItemConstructButton button in buttons)
			{
				button.GetComponent<BoxCollider>().enabled = false;
				button.gameObject.SetColor(Color.gray, "Selected");
			}
		}
	}

	/// <summary>
	/// Sets the arrays of items as being the only available options from a list
	/// </summary>
	/// <param name="itemNames">Item names.</param>
	public static void SetSolo(string[] itemNames)
	{
		if(s_instance)
		{
			UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();
			foreach(UIItemConstructButton button in buttons)
			{
				// First pass: every item button is disabled and greyed, and in lite mode its lite
				// badge is shown; the remove button is left as it was. The second pass turns back
				// on only the listed names. An empty array leaves all item buttons disabled, and
				// names that match no button are ignored.
				if(!String.IsNullOrEmpty(button.itemName))
				{
					button.GetComponent<BoxCollider>().enabled = false;
					UISprite[] sprites = button.GetComponentsInChildren<UISprite>();
					foreach(UISprite s in sprites)
					{
						if (s.name != "Selected")
						{
							s.color = Color.gray;
						}
					}
					
					if(GameController.IsLite())
					{
						// Each item button needs a Panel/LiteVersion sprite child for this lookup.
						Transform t = button.transform.FindChild("Panel/LiteVersion");
						t.GetComponent<UISprite>().enabled = true;
						t.GetComponent<UISprite>().color = Color.white;
					}
				}
			}
			
			foreach(string itemName in itemNames)
			{
				foreach(UIItemConstructButton button in buttons)
				{
					if(button.itemName == itemName && !String.IsNullOrEmpty(button.itemName))
					{
						button.GetComponent<BoxCollider>().enabled = true;
						
						UISprite[] sprites = button.GetComponentsInChildren<UISprite>();
						foreach(UISprite s in sprites)
						{
							if (s.name != "Selected")
							{
								s.color = Color.white;
							}
						}
						
						if(GameController.IsLite())
						{
							Transform t = button.transform.FindChild("Panel/LiteVersion");
							t.GetComponent<UISprite>().enabled = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Gets the button by the button name
	/// </summary>
	/// <returns>The button.</returns>
	public static UIItemConstructButton GetButton(string itemName)
	{
		if(s_instance)
		{
			UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();
			foreach(UIItemConstructButton button in buttons)
			{
				// Returns the first match in child order. An empty name finds the remove button;
				// no instance or no match returns null.
				if(button.itemName == itemName)
				{
					return button;
				}
			}
		}
		
		return null;
	}
	
	
	
	#endregion
	
	public void CreateIcons ()
	{
		m_icons = new Dictionary<string, GameObject>();
		
		List<string> itemNames = ItemController.Instance.GetItemList();
		
		GameObject removeButton = Instantiate(itemIcon) as GameObject;
		// The remove button takes grid index 0, and FilterIcons numbers the item buttons from 1.
		removeButton.GetComponent<UIGridIndex>().index = 0;
		removeButton.GetComponent<UIToggle>().group = 1;

        UIItemConstructButton constIcon = removeButton.GetComponent<UIItemConstructButton>();
		if(constIcon)
		{
			constIcon.itemName = "";
			constIcon.iconSprite.spriteName = "largeResetIcon";
			constIcon.iconSprite.MakePixelPerfect();
            Transform lite = constIcon.transform.FindChild("Panel/LiteVersion");
            lite.GetComponent<UISprite>().enabled = false;
        }
        removeButton.GetComponentInChildren<UILabel>().enabled = false;
		removeButton.name = "000) Remove";
		
        removeButton.transform.parent = m_grid.transform;
		removeButton.transform.localScale = Vector3.one;
		
		GameObject returnItem = removeButton;
		
		for(int i = 0; i < itemNames.Count; i++)
		{
			GameObject newButton = Instantiate(itemIcon) as GameObject;
			newButton.GetComponent<UIToggle>().group = 1;
			
			constIcon = newButton.GetComponent<UIItemConstructButton>();
			if(constIcon)
			{
				constIcon.itemName = itemNames[i];
                // prevent instantiation of large textures
				constIcon.iconSprite.enabled = false;
                Transform lite = constIcon.transform.FindChild("Panel/LiteVersion");
                lite.GetComponent<UISprite>().enabled = false;
            }
			
			UILabel price = newButton.GetComponentInChildren<UILabel>();
			if(price)
			{
				price.text = ItemController.Instance.GetItemPrice(itemNames[i]).ToString();
				price.gameObject.SetLayerRecursively(LayerMask.NameToLayer("Overlay 1"));
			}
			
			// Names get a zero-padded position prefix: for i = 0 and item X the name is "001) X",
			// following the remove button's "000) Remove".
			newButton.name = ((i + 1).ToString("000") + ") " + itemNames[i]);
			newButton.transform.parent = m_grid.transform;
			newButton.transform.localScale = Vector3.one;
			
			// A live copy of the item becomes the 3D icon. Its size comes from the combined
			// renderer bounds, which also include the origin, because the box starts there with
			// zero size.
			GameObject toSize = ItemController.Instance.CreateItem(itemNames[i]);
			MeshRenderer[] renders = toSize.GetComponentsInChildren<MeshRenderer>();
			Bounds theBounds = new Bounds(Vector3.zero, Vector3.zero);
			for (int j = 0; j < renders.Length; j++)
			{
				theBounds.Encapsulate(renders[j].bounds);
			}
			// Fits the model within 115 units across its wider horizontal side and 50 units in
			// height. For bounds 23 wide, 10 tall and 5 deep, both limits give 5; for 10 wide, 20
			// tall and 5 deep, the result is min(11.5, 2.5) = 2.5.
			float scale = Mathf.Min(115/ Mathf.Max(theBounds.size.x, theBounds.size.z), 50 / theBounds.size.y);
			
			toSize.transform.parent = newButton.transform;
            toSize.transform.forward *= -1.0f;
			toSize.transform.localPosition = Vector3.up * -10;
			toSize.transform.localRotation = Quaternion.identity;
			// After the rotation reset, turning 225 degrees about Y and then tilting 30 degrees
			// about X gives every icon the same angled view.
			toSize.transform.Rotate(new Vector3(0, 225, 0), Space.Self);
			toSize.transform.Rotate(new Vector3(-30, 0, 0), Space.Self);
			toSize.gameObject.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
			toSize.transform.localScale = Vector3.one * scale;
			// Dictionary.Add throws on a repeated key, so item names must be unique.
			m_icons.Add(itemNames[i], newButton);
		}
		
		m_grid.Reposition();
		UIGridShift gridShift = GetComponent<UIGridShift>();
		gridShift.InitializeArrows();
		
		// Only item icons are counted. With five or fewer, drag scrolling is removed from every
		// button, the remove button included; with more, the grid is centred one frame later.
		if(m_icons.Count > 5)
		{
			StartCoroutine("RecenterGrid");
			
		}
		else
		{
			Destroy(returnItem.GetComponent<UIDragScrollView>());
			foreach(KeyValuePair<string, GameObject> entry in m_icons)
			{
				Destroy(entry.Value.GetComponent<UIDragScrollView>());
			}
		}
	}
	
	IEnumerator RecenterGrid()
	{
		yield return 0;		// allow UIGrid to get its act together.
		
		UICenterOnChild child = m_grid.gameObject.GetOrAddComponent<UICenterOnChild>();
		child.Recenter();
	}
	
	void FilterIcons(ItemCategory flags, int width, int depth)
	{
		// deactivate all
		foreach(KeyValuePair<string, GameObject> entry in m_icons)
			entry.Value.SetActive(false);
		
		// re-assign item indexes and activate them
		List<string> itemList = ItemController.Instance.GetAvailableItemList(flags, width, depth);
		// Visible icons get consecutive indexes after the remove button's 0. If the available list
		// is B, D, then B gets 1, D gets 2 and the rest stay hidden; the remove button is not in
		// m_icons, so it stays active. Every available name must have been in GetItemList, or the
		// lookup throws.
		for(int i = 0; i < itemList.Count; i++)
		{
			m_icons[itemList[i]].GetComponent<UIGridIndex>().index = i + 1;
			m_icons[itemList[i]].SetActive(true);
		}
		
		m_grid.Reposition();
	}
}
