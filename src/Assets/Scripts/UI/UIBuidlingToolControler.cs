/*
 * Shows the building tool UI while a building is focused and hides it when focus ends, following
 * the active flag of "OnBuildingToolFocus" messages.
 */
using UnityEngine;

public class UIBuidlingToolControler : MonoBehaviour 
{
	public GameObject buildingToolUI;
	
	void OnStartFocus(GameObject target, bool active)
	{
		buildingToolUI.SetActive(active);
	}

	// Use this for initialization
	void Start () 
	{
		Messenger<GameObject,bool>.AddListener("OnBuildingToolFocus", OnStartFocus);
		
	}
	
	void OnDestroy()
	{
		Messenger<GameObject,bool>.RemoveListener("OnBuildingToolFocus", OnStartFocus);
	}
}
