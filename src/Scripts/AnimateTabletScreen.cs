/*
 * On the target frame, sends expression to SetExpression on this object's components, then removes
 * itself.
 */
using UnityEngine;

public class AnimateTabletScreen : AnimationFrameEvent
{
    public TabletScreenExpression expression;

    protected override void OnTargetFrame(float overflow)
    {
        SendMessage("SetExpression", expression);
        Destroy(this);
    }
}
