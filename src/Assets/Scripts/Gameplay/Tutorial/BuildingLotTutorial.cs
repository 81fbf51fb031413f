/*
 * Guides the player through building one required type on a lot and then, optionally, placing one
 * item in a named item lot. On Start it treats the lot's current building type as just
 * constructed. A matching type either reveals the target item lot with an arrow and an
 * ItemLotTutorial, or hides all item lots and points at the building menu's close button. The
 * other handlers lock menu buttons and move the arrow between lot, building button and confirm
 * button, and unselecting sends completeFunction to the TutorialController object and removes this
 * component.
 */
using UnityEngine;

public class BuildingLotTutorial : MonoBehaviour
{
    public BuildingType requiredBuildingType = (BuildingType) (-1);

    /// <summary>
    /// When empty, the matching-type path skips item placement and points at the close button
    /// instead.
    /// </summary>
    public string itemLotId = string.Empty;

    public string itemName = string.Empty;

    /// <summary>
    /// The method name sent by SendMessage to the TutorialController's GameObject when the lot is
    /// unselected.
    /// </summary>
    public string completeFunction = string.Empty;


    
    void Start()
    {
        // Runs the construction check once on start, so a lot already holding the required type
        // goes straight to its item or close step.
        OnCompleteConstruction(gameObject.GetComponent<BuildingLot>().buildingType);
    }


    void ConstructBuilding(BuildingType type)
    {
        UIBuildingMenu.SetConfirmButtonEnabled(false);

        SingletonBehaviour<TutorialController>.Instance.HighlightObject(gameObject);

        SingletonBehaviour<TutorialController>.Instance.HideArrow();
    }

    

    void OnCompleteConstruction(BuildingType type)
    {
        if (type == requiredBuildingType)
        {
            if (itemLotId != string.Empty)
            {
                UIItemMenu menu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
                if (menu)
                {
                    UIGridShift shift = menu.GetComponentInChildren<UIGridShift>();
                    if (shift)
                    {
                        // Locks grid shifting in the item menu during the item step.
                        shift.LockShift = true;
                    }
                }

                ItemLot[] itemLots = gameObject.GetComponentsInChildren<ItemLot>();
                foreach (ItemLot lot in itemLots)
                {
                    // Every item lot's collider is enabled first and the non-matching ones are
                    // disabled again below, leaving only lots with itemLotId clickable.
                    lot.collider.enabled = true;
                    if (lot.id == itemLotId)
                    {
                        lot.SetItemHidden(false);

                        // The added component carries itemName and handles the item selection
                        // step.
                        ItemLotTutorial tut = lot.gameObject.AddComponent<ItemLotTutorial>();
                        tut.itemName = itemName;

                        // The arrow floats 30 units above the target lot.
                        SingletonBehaviour<TutorialController>.Instance.SetArrow(lot.transform, new Vector3(0, 30, 0), true);
                        SingletonBehaviour<TutorialController>.Instance.HighlightObject(lot.gameObject);
                    }
                    else
                    {
                        lot.SetItemHidden(true);
                        lot.collider.enabled = false;
                    }
                }

                // Limits the item menu to itemName and disables close and both confirm buttons, so
                // the player can only pick that item.
                UIItemMenu.SetSolo(itemName);
                UIItemMenu.SetCloseButtonEnabled(false);
                UIItemMenu.SetConfirmButtonEnabled(false);
                UIBuildingMenu.SetConfirmButtonEnabled(false);
            }
            else
            {
                ItemLot[] itemLots = gameObject.GetComponentsInChildren<ItemLot>();
                foreach (ItemLot lot in itemLots)
                {
                    lot.SetItemHidden(true);
                    lot.collider.enabled = false;
                }

                UIBuildingMenu.SetCloseButtonEnabled(true);
                UIBuildingMenu.SetConfirmButtonEnabled(false);
                
                SingletonBehaviour<TutorialController>.Instance.HighlightObject(null);
				SingletonBehaviour<TutorialController>.Instance.SetArrow(UIBuildingMenu.GetCloseButton().transform, new Vector3(-30, 40, 0), false);
            }
        }
        else
        {
            // A non-matching building type leaves all item lots unclickable.
            ItemLot[] itemLots = gameObject.GetComponentsInChildren<ItemLot>();
            foreach (ItemLot lot in itemLots)
            {
                lot.collider.enabled = false;
            }
        }
    }
    
    void OnConfirm()
    {
        // Disables the building menu but enables both confirm buttons, then points the arrow at
        // the building confirm button.
        UIBuildingMenu.SetDisabled();
        
        UIItemMenu.SetConfirmButtonEnabled(true);
        UIBuildingMenu.SetConfirmButtonEnabled(true);
        
        SingletonBehaviour<TutorialController>.Instance.SetArrow(UIBuildingMenu.GetConfirmButton().transform, new Vector3(30, 40, 0), false);
    }
    
    void OnSelectLot()
    {
        StartCoroutine("SelectLot");
    }

    System.Collections.IEnumerator SelectLot()
    {
        SingletonBehaviour<TutorialController>.Instance.HighlightObject(null);
        // The 1.2-second pause sits between clearing the highlight and pointing at the required
        // building's button.
        yield return new WaitForSeconds(1.2f);
		SingletonBehaviour<TutorialController>.Instance.SetArrow(UIBuildingMenu.GetButton(requiredBuildingType).transform, new Vector3(0, 70, 0), false);
    }
    
    void OnUnselectLot(bool swap)
    {
		UIBuildingMenu uiBuilding = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
        if (uiBuilding)
        {
            UIGridShift shift = uiBuilding.GetComponentInChildren<UIGridShift>();
            if (shift)
            {
                shift.LockShift = true;
            }
        }

        UIItemMenu itemMenu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
        if (itemMenu)
        {
            UIGridShift shift = itemMenu.GetComponentInChildren<UIGridShift>();
            if (shift)
            {
                shift.LockShift = true;
            }
        }
        
        // Lets the controller run its next step by name; Destroy(this) then removes only this
        // component, not the lot.
        SingletonBehaviour<TutorialController>.Instance.gameObject.SendMessage(completeFunction);
		Destroy(this);
    }
}
