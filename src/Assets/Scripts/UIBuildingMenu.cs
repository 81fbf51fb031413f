/*
 * Building menu for one building group, reached through static methods that act on the instance
 * most recently enabled. Start creates a remove button at grid index 0 and one toggle per
 * available building type. SetTarget binds every button to the chosen lot and the confirm control,
 * ticks the lot's current building and colours unaffordable prices red. SetSolo, SetEnable and
 * SetDisabled change which buttons accept input, and FilterIcons re-shows only the types currently
 * available.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBuildingMenu : UILotMenu
{
	public BuildingGroup buildingGroup;
	public GameObject buildingIcon;

	/// <summary>
	/// Set in OnEnable and cleared in OnDisable. The button accessors and the two
	/// Set...ButtonEnabled methods dereference it without a check, so they need an enabled menu.
	/// </summary>
	static UIBuildingMenu s_instance = null;
	private UIGrid m_grid;
	private UIGridShift m_gridShift;
	/// <summary>
	/// Type buttons keyed by building type; the remove button is not included.
	/// </summary>
	private Dictionary<BuildingType, GameObject> m_icons = new Dictionary<BuildingType, GameObject>();

	protected override void Awake()
	{
		base.Awake();
		m_grid = gameObject.GetComponentInChildren<UIGrid>();
        m_gridShift = GetComponentInChildren<UIGridShift>();
	}

	protected override void Start()
	{
		base.Start();
		CreateIcons();
	}

	void OnEnable()
	{
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "UI", false);
		s_instance = this;
		// Registration follows the enable state, so a disabled menu is unregistered and
		// unreachable through the static methods.
		RegisterMenu(this);
	}

	void OnDisable()
	{
		UnregisterMenu(this);
		s_instance = null;
	}

	public static void Show()
	{
		ShowMenu(s_instance);
	}

	public static void Hide()
	{
		HideMenu(s_instance);
	}

	public static void SetCloseButtonEnabled(bool b)
	{
		s_instance.unselect.SetInputEnabled(b);
	}

	public static void SetConfirmButtonEnabled(bool b)
	{
		s_instance.confirm.SetInputEnabled(b);
	}

	public static UILotInputUnselect GetCloseButton()
	{
		return s_instance.unselect;
	}

	public static UIConfirmConstruction GetConfirmButton()
	{
		return s_instance.confirm;
	}


	public static void SetTarget(GameObject target)
	{
		if (s_instance)
		{
			// update icons for studio
			s_instance.FilterIcons();

			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.SelectBuilding, null, MessengerMode.DONT_REQUIRE_LISTENER);
			// With no BuildingTag on the lot, the lot is empty and the remove button is ticked;
			// otherwise the button for the tag's type is ticked. All buttons share toggle group 1,
			// so ticking one unticks the others.
			BuildingTag tag = target.GetComponentInChildren<BuildingTag>();
			int studs = SingletonBehaviour<User>.Instance.GetStuds();
			UIConfirmConstruction confirm = s_instance.gameObject.GetComponentInChildren<UIConfirmConstruction>();
			confirm.target = target;
			UIBuildingConstructButton[] buttons = s_instance.gameObject.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons)
			{
				if (!tag)
				{
					// no building on lot, so mark as empty
					if (button.removeBuilding)
						button.GetComponent<UIToggle>().value = true;
				}
				else
				{
					// get toggle state for current lot
					if (tag.type == button.buildingType)
						button.GetComponent<UIToggle>().value = true;
				}

				// Each button is bound to this lot and confirm control. Its price is then locked
				// (red) when the studs are below the price: 300 studs against a price of 500 is
				// locked, while exactly 500 is not.
				button.target = target;
				button.confirmBuilding = confirm;

				// mark the buildings the user cannot afford
				button.SetLocked((studs < SingletonBehaviour<BuildingController>.Instance.GetPrice(button.buildingType)));
			}
		}
	}

	/// <summary>
	/// Leaves only the button for type clickable and greys the rest through SetColor with
	/// "Selected". The allowed button also stops drag-scrolling the grid.
	/// </summary>
	public static void SetSolo(BuildingType type)
	{
		if (s_instance)
		{
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons)
			{
				if (button.buildingType != type)
				{
					button.GetComponent<BoxCollider>().enabled = false;
					button.gameObject.SetColor(Color.gray, "Selected");
				}
				else
				{
					button.GetComponent<BoxCollider>().enabled = true;
					UIDragScrollView scroll = button.GetComponent<UIDragScrollView>();
					if (null != scroll)
					{
						scroll.enabled = false;
					}
					button.gameObject.SetColor(Color.white, "Selected");
				}
			}
		}
	}

	/// <summary>
	/// Makes every button clickable again and whitens each type button; the remove button keeps its
	/// colour.
	/// </summary>
	public static void SetEnable()
	{
		if (s_instance)
		{
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons)
			{
				button.GetComponent<BoxCollider>().enabled = true;
				if (button.buildingType != BuildingType.INVALID)
				{
					button.gameObject.SetColor(Color.white, null);
				}
			}
		}
	}

	public static void SetDisabled()
	{
		if (s_instance)
		{
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons)
			{
				button.GetComponent<BoxCollider>().enabled = false;
				button.gameObject.SetColor(Color.gray, null);
			}
		}
	}


	/// <summary>
	/// Allows only the listed types. First, every type button is disabled and greyed, and the lite
	/// build also shows its lite-version overlay. Then each listed type is re-enabled and whitened,
	/// and the lite build hides its overlay. The remove button is skipped in the first pass and is
	/// re-enabled only when INVALID is listed.
	/// </summary>
	public static void SetSolo(BuildingType[] types)
	{
		if (s_instance)
		{
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons)
			{
				if (button.buildingType != BuildingType.INVALID)
				{
					button.GetComponent<BoxCollider>().enabled = false;
					button.gameObject.SetColor(Color.gray, "Selected");

					if (GameController.IsLite())
					{
						Transform spriteTrans = button.transform.FindChild("Panel/LiteVersion");
						spriteTrans.GetComponent<UISprite>().enabled = true;
						spriteTrans.gameObject.SetColor(Color.white, null);
					}
				}
			}

			foreach (BuildingType type in types)
			{
				foreach (UIBuildingConstructButton button in buttons)
				{
					if (button.buildingType == type)
					{
						button.GetComponent<BoxCollider>().enabled = true;

						if (button.buildingType != BuildingType.INVALID)
						{
							button.gameObject.SetColor(Color.white, null);
	
							if (GameController.IsLite())
							{
								Transform spriteTrans = button.transform.FindChild("Panel/LiteVersion");
								spriteTrans.GetComponent<UISprite>().enabled = false;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the first button with this type, or null when there is none or no enabled menu.
	/// INVALID finds the remove button.
	/// </summary>
	public static UIBuildingConstructButton GetButton(BuildingType type)
	{
		if (s_instance)
		{
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons)
			{
				if (button.buildingType == type)
				{
					return button;
				}
			}
		}
		return null;
	}


	/// <summary>
	/// Called once from Start. The remove button takes grid index 0 and toggle group 1, shows the
	/// reset icon and hides its label. Each available type then gets a button named like "1) " plus
	/// the type, stored in m_icons, where a repeated type would make Add throw.
	/// </summary>
	public void CreateIcons()
	{
		m_icons = new Dictionary<BuildingType, GameObject>();
		List<BuildingType> types = SingletonBehaviour<BuildingController>.Instance.GetAvailableBuildingList(buildingGroup);

		// remove
		GameObject button = Instantiate(buildingIcon) as GameObject;
		button.GetComponent<UIGridIndex>().index = 0;
		button.GetComponent<UIToggle>().group = 1;
		UIBuildingConstructButton buildingButton = button.GetComponent<UIBuildingConstructButton>();
		if (buildingButton)
		{
			buildingButton.removeBuilding = true;
			buildingButton.sprite.spriteName = "largeResetIcon";
			buildingButton.sprite.MakePixelPerfect();

			// add hide "lite version" text
			Transform spriteTrans = buildingButton.transform.FindChild("Panel/LiteVersion");
			spriteTrans.GetComponent<UISprite>().enabled = false;
		}

		button.GetComponentInChildren<UILabel>().enabled = false;
		button.name = "0) Remove";
		button.transform.parent = m_grid.transform;
		button.transform.localPosition = Vector3.zero;
		button.transform.localScale = Vector3.one;
		GameObject defaultButton = button;
		for (int i = 0; i < types.Count; ++i)
		{
			button = Instantiate(buildingIcon) as GameObject;
			button.GetComponent<UIToggle>().group = 1;
			buildingButton = button.GetComponent<UIBuildingConstructButton>();
			if (buildingButton)
			{
				buildingButton.buildingType = types[i];
				buildingButton.sprite.spriteName = SingletonBehaviour<BuildingController>.Instance.GetPrefabName(types[i]);
				buildingButton.sprite.MakePixelPerfect();

				// add hide "lite version" text
				Transform spriteTrans = buildingButton.transform.FindChild("Panel/LiteVersion");
				spriteTrans.GetComponent<UISprite>().enabled = false;
			}
			
			button.name = (i + 1) + ") " + types[i];
			button.transform.parent = m_grid.transform;
			button.transform.localPosition = Vector3.forward * -1f; // for grid shift
			button.transform.localScale = Vector3.one;
			
			m_icons.Add(types[i], button);
		}

		// always reset the scroll view
		m_grid.Reposition();

		m_gridShift.InitializeArrows();

		// recenter after everything is positioned
		if (m_icons.Count > 5)
		{
			// With more than five type buttons, the grid is recentred one frame later.
			StartCoroutine("RecenterGrid");
		}
		else
		{
			// With five or fewer, every button, the remove button included, loses drag scrolling.
			Destroy(defaultButton.GetComponent<UIDragScrollView>());
			foreach (KeyValuePair<BuildingType, GameObject> item in m_icons)
				Destroy(item.Value.GetComponent<UIDragScrollView>());
		}
	}
	
	IEnumerator RecenterGrid()
	{
		yield return 0;
		// GetOrAddComponent creates the UICenterOnChild on first use.
		m_grid.gameObject.GetOrAddComponent<UICenterOnChild>().Recenter();
	}

	/// <summary>
	/// Hides all type buttons, then shows the currently available ones with grid indexes from 1 in
	/// list order. For example, [A, C] gives A index 1 and C index 2, and the remove button keeps
	/// index 0. A type missing from m_icons makes the lookup throw.
	/// </summary>
	void FilterIcons()
	{
		// hide all icons
		foreach (KeyValuePair<BuildingType, GameObject> item in m_icons)
			item.Value.SetActive(false);

		// show filter icons
		List<BuildingType> types = SingletonBehaviour<BuildingController>.Instance.GetAvailableBuildingList(buildingGroup);
		for (int i = 0; i < types.Count; ++i)
		{
			m_icons[types[i]].GetComponent<UIGridIndex>().index = i + 1;
			m_icons[types[i]].SetActive(true);
		}

		m_grid.Reposition();
	}
}
