/*
 * Steers the item placement step on a single item lot: selecting it points at the item's button,
 * and construction locks the menu down to its confirm button.
 */
using UnityEngine;

public class ItemLotTutorial : MonoBehaviour
{
    public string itemName;

    void OnSelectLot()
    {
        // An empty item name skips straight to the confirm step.
        if (string.IsNullOrEmpty(itemName))
            OnCompleteConstruction(string.Empty);
        else
        {
            SingletonBehaviour<TutorialController>.Instance.HighlightObject(null);
			SingletonBehaviour<TutorialController>.Instance.SetArrow(UIItemMenu.GetButton(itemName).transform, new Vector3(0, 70, 0), false);
        }
    }

    void OnCompleteConstruction(string itemName)
    {
        UIItemMenu.SetDisabled();
        UIItemMenu.SetCloseButtonEnabled(false);
        UIItemMenu.SetConfirmButtonEnabled(true);

        SingletonBehaviour<TutorialController>.Instance.SetArrow(UIItemMenu.GetConfirmButton().transform, new Vector3(30, 40, 0), false);
        // Removes only this component once the arrow is on the confirm button.
        Destroy(this);
    }
}
