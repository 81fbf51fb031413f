/*
 * Builds the mission details popup. For every requirement above zero in the original mission it
 * adds one tab showing the required count, with a check mark when the live mission has none left.
 * It then shows progress as checked/total, lays out the tabs and displays the reward. SetData must
 * be called before Start runs, because Start reads both missions. Opening and closing the popup
 * turn the screen blur on and off.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIMission : MonoBehaviour {

    /// <summary>
    /// The member order must match the minigame indices, because a tab's sprite name is the name of
    /// the member at that index.
    /// </summary>
    private enum MinigamesIcon
    {
        policeChaseIcon,
        firefightingIcon,
        coastguardIcon,
        airplaneIcon,
        octanIcon,
        GVIcon,
        theifRaidIcon,
    }

    public enum BuildingsIcon
    {
        Police_Station,
        Fire_Station,
        Pizza_Shop,
        Museum,
        BikeShop,
        Hospital,
        Hotel,
        School,
        Cinema,
        Service_Station,
        TV_Station,
        TownHall,
    }

    public GameObject prefab;
    public GameObject targetTab;
    public UILabel progressMission;
    public Transform target3DModel;
    public GameObject prefabStud;    
    public GameObject minifigIcon;

    private MissionData data;
    private MissionData original;
    /// <summary>
    /// Counts the tabs that are already checked off.
    /// </summary>
    private int complete;

    private GameObject[] m_tabs;
    public GameObject[] tabs
	{
		get { return m_tabs; }
	}

    private GameObject m_exitButton;

    private void Start()
    {
		Messenger<bool>.Broadcast("SetBlurEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);

        List<GameObject> tabs = new List<GameObject>();
        //List of buildings that can be referenced in a Mission
        for (int i = 0; i < original.buildings.Length; i ++)
        {            
            if(original.buildings[i] > 0)
            {                
                GameObject newTab = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                // The check mark starts hidden and is shown only for a finished requirement.
                newTab.transform.FindChild("CheckMark").gameObject.SetActive(false);

                newTab.transform.GetChild(1).GetComponentInChildren<UILabel>().text = original.buildings[i].ToString() + " X";                
                newTab.transform.GetChild(1).GetComponentInChildren<UISprite>().spriteName = SingletonBehaviour<BuildingController>.Instance.GetPrefabName((BuildingType)i);

                newTab.transform.parent = targetTab.transform;
                newTab.transform.localScale = Vector3.one;
                Destroy(newTab.GetComponent<UIPanel>());

                if (data.buildings[i] == 0)
                {
                    newTab.transform.FindChild("CheckMark").gameObject.SetActive(true);
                    complete ++;
                }

                tabs.Add(newTab);
            }	            
        }

        //List of minigame that can be referenced in a Mission
        for (int i = 0; i < original.minigames.Length; i ++)
        {            
            if(original.minigames[i] > 0)
            {                
                GameObject newTab = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                newTab.transform.FindChild("CheckMark").gameObject.SetActive(false);

                newTab.transform.GetChild(1).GetComponentInChildren<UILabel>().text = original.minigames[i].ToString() + " X";                
                newTab.transform.GetChild(1).GetComponentInChildren<UISprite>().spriteName = ((MinigamesIcon)i).ToString();                

                newTab.transform.parent = targetTab.transform;
                newTab.transform.localScale = Vector3.one;
                Destroy(newTab.GetComponent<UIPanel>());

                if (data.minigames[i] == 0)
                {
                    newTab.transform.FindChild("CheckMark").gameObject.SetActive(true);
                    complete ++;
                }

                tabs.Add(newTab);
            }	            
        }

        //Mission Progress
        progressMission.text = complete.ToString() + "/" + tabs.Count.ToString();
        
        //Positioned all tab:
        for(int i = 0; i < tabs.Count; i ++)
        {
            if(tabs.Count == 2)
            {
                // With two tabs, they sit at y = 50 and y = -50.
                tabs[i].transform.localPosition = Vector3.up * (100 - 200 * i) * 0.5F;
            }
            else
            {
                // In every other case this is -100 * (i - 1), so tabs go down from y = 100 in
                // steps of 100, for example 100, 0 and -100 for three tabs.
                tabs[i].transform.localPosition = Vector3.up * (((i - 1) * 100) - (200 * (i - 1)));
            }
        }

        // The minifig is offered as the reward only if it exists and is still locked; otherwise
        // the studs amount is shown.
        if(SingletonBehaviour<MinifigFactory>.Instance.Exists(data.minifig) && !SingletonBehaviour<User>.Instance.GetMinifigUnlocked(data.minifig))
        {
            CreateMinifig(data.minifig);
        }
        else
        {
            CreateStuds(data.studs);
        }

        m_tabs = tabs.ToArray();
        m_exitButton = GetComponentInChildren<DestroyTargetOnClick>().gameObject;
    }

    public void CreateMinifig(string id)
    {
        GameObject minifig = SingletonBehaviour<MinifigFactory>.Instance.Create(id);
        if (null != minifig)
        {
            minifig.transform.parent = target3DModel;
            minifig.transform.localPosition = Vector3.zero;
            minifig.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
            minifig.transform.localScale = Vector3.one * 100.0f;
            minifig.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
        }
    }

	public void CreateStuds(int amout)
    {
        GameObject newTab = Instantiate(prefabStud, target3DModel.position, Quaternion.identity) as GameObject;
        newTab.transform.parent = target3DModel;
        newTab.transform.localPosition = Vector3.zero;
        newTab.transform.localRotation = Quaternion.identity;
        newTab.transform.localScale = Vector3.one;
        newTab.GetComponentInChildren<UILabel>().text = amout.ToString();        
	}

    public void SetData(MissionData data, MissionData original)
    {
        this.data = data;
        this.original = original;
    }

    public GameObject exitButton
	{
		get { return m_exitButton; }
	}

	public void SetExitButtonEnabled(bool e)
	{
		m_exitButton.collider.enabled = e;
		m_exitButton.SetColor(e ? Color.white : Color.gray);
	}

    private void OnDestroy()
    {
        Messenger<bool>.Broadcast("SetBlurEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
