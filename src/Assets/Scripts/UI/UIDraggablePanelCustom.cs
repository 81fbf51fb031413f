/*
 * A scroll view that greys out both grid-shift arrows once a press begins, after the base press
 * handling.
 */
using UnityEngine;

public class UIDraggablePanelCustom : UIScrollView
{

    public UIGridShift gridShift;

    public override void Press(bool pressed)
    {
        base.Press(pressed);
        if (pressed)
        {
            gridShift.DisableArrows();
        }
    }

}
