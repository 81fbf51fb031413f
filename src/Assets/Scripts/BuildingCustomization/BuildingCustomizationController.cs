/*
 * Holds the building part prefabs and sends UI button actions to the BuildingTemplate that is
 * currently focused. The focused template comes from the "OnBuildingToolFocus" message. Cancelling
 * or validating broadcasts that same message with a null target and false to end the focus. The
 * part-changing calls go through m_currentTemplate, so a focus event whose target carries a
 * BuildingTemplate must arrive first.
 */
using UnityEngine;
using Lorrorio.Core;

public class BuildingCustomizationController : IndestructibleSingletonBehaviour<BuildingCustomizationController> 
{
	// Init the number of templates and parts
	[HideInInspector]
	public int numParts;
	
	public GameObject[] buildingParts;		
	public enum Template {
		TEMPLATE_1 = 0,
		TEMPLATE_2 = 1,
		TEMPLATE_3 = 2,
		TEMPLATE_4 = 3,
		TEMPLATE_5 = 4
	}
	
	private BuildingTemplate m_currentTemplate;
	
	protected override void OnSingletonAwake ()
	{
		
		base.OnSingletonAwake ();
		
		// numParts is the length of the prefab array; templates use it as the bound when they wrap
		// or randomize part indexes in 0..numParts-1.
		numParts = buildingParts.Length;

		Messenger<GameObject, bool>.AddListener("OnBuildingToolFocus", OnStartFocus);
	}
	
	protected override void OnSingletonDestroy ()
	{
		Messenger<GameObject, bool>.RemoveListener("OnBuildingToolFocus", OnStartFocus);
	}
	
	private void OnStartFocus(GameObject target, bool active)
	{
		if (target != null) {
			// A null target, as sent by CancelBuilding and ValidBuilding, leaves the field alone
			// here; those methods clear it themselves right after broadcasting.
			m_currentTemplate = target.GetComponent<BuildingTemplate>();
		}	
	}

	public void CancelBuilding()
	{
		// The parts are reset before the broadcast and before the field is cleared, because the
		// reference is lost afterwards.
		m_currentTemplate.ResetBuildingParts();
	
		Messenger<GameObject, bool>.Broadcast("OnBuildingToolFocus", null, false);		
		
		m_currentTemplate = null;		
	}
	
	public void ValidBuilding()
	{
		Messenger<GameObject, bool>.Broadcast("OnBuildingToolFocus", null, false);		
		
		m_currentTemplate = null;		
	}	
	
	public void ResetBuilding()
	{
		m_currentTemplate.ResetBuildingParts();
	}
	
	public void RandomBuilding()
	{
		m_currentTemplate.CreateRandomParts();	
	}
	
	public void UpdateBuilding()
	{
		int index = -1, direction = 0;
		
		GetIndexByName(UIButton.current.name, ref index, ref direction);
		
		m_currentTemplate.ChangePart(index, direction);	
	}
	
	/// <summary>
	/// Later checks win: a name holding both "1" and "3" gives index 2, and "Left" wins over
	/// "Right". With no digit, index stays -1; with no side, direction stays 0.
	/// </summary>
	private void GetIndexByName(string btnName, ref int index, ref int direction)
	{
		
		if(btnName.Contains("1"))
		{
			index = 0;
		}
		
		if(btnName.Contains("2"))
		{
			index = 1;
		}
		
		if(btnName.Contains("3"))
		{
			index = 2;
		}
		
		if(btnName.Contains("4"))
		{
			index = 3;
		}
		
		if(btnName.Contains("5"))
		{
			index = 4;
		}
		
		if(btnName.Contains("Right"))
		{
			direction = 1;
		}
		
		if(btnName.Contains("Left"))
		{
			direction = -1;
		}
	}
}
