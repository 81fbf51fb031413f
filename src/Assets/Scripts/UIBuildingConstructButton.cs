/*
 * Menu button for one building type, or for removing the building. It shows its price, previews
 * the type on the target lot while hovered, and records it as the selection when clicked.
 */
using UnityEngine;

public class UIBuildingConstructButton : MonoBehaviour
{
	public GameObject target;
	public BuildingType buildingType = BuildingType.INVALID;
	[HideInInspector]public UIConfirmConstruction confirmBuilding;
	
	public bool removeBuilding = false;
	public UISprite sprite;
	
	private UILabel m_label;
	private UISprite m_box;
	private UISprite m_selected;
	
	// Use this for initialization
	void Start()
	{
		Transform cost = transform.Find("Panel/Cost");
		m_box = transform.Find("Box").GetComponent<UISprite>();
		m_selected = transform.Find("Selected").GetComponent<UISprite>();

		if (null != cost)
		{
			m_label = cost.gameObject.GetComponentInChildren<UILabel>();
			if (m_label)
			{
                // The price gets group separators; for example, 12500 shows as 12,500$ under an
                // English culture.
                m_label.text = string.Format("{0:#,###0}", SingletonBehaviour<BuildingController>.Instance.GetPrice(buildingType)) + "$";
			}
		}
		
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel)
			Destroy(panel);
	}

	void OnClick()
	{
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
		
		if (removeBuilding)
		{
			// The remove button selects INVALID in the confirm control and on the lot, whatever
			// its own buildingType is.
			confirmBuilding.SetBuilding(BuildingType.INVALID);
			target.SendMessage("SetSelectedBuilding", BuildingType.INVALID);
		}
		else
		{
			confirmBuilding.SetBuilding(buildingType);
			target.SendMessage("SetSelectedBuilding", buildingType);
		}
	}

	public void SetLocked(bool locked)
	{
		if(m_label)
		{
			m_label.color = ((locked) ? Color.red : sprite.color);
		}
	}
	
	public void IsLocked()
	{
        if (m_label)
		{
            // Red when the user's studs fall short of the price, for example 300 studs against a
            // price of 500.
            m_label.color = ((SingletonBehaviour<User>.Instance.GetStuds() - SingletonBehaviour<BuildingController>.Instance.GetPrice(buildingType) < 0) ? Color.red : sprite.color);
		}
	}

	public void OnMouseOver()
	{
		target.SendMessage("SetVisibleBuilding", buildingType);
	}

	public void OnMouseOut()
	{
		target.SendMessage("SetSelectedVisible");
	}
	
	void OnHover(bool hover)
	{
		// Hovering raises both sprites' depth by two.
		m_box.depth = ((hover) ? 3 : 1);
		m_selected.depth = ((hover) ? 4 : 2);
	}
}
