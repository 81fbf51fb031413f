/*
 * Passes an OnCollect message on to the collectable's parent and that parent's ancestors, where a
 * receiver is required.
 */
using UnityEngine;

public class ForwardCollectEvents : MonoBehaviour
{
    GameObject target;

    void OnCollect(Collectable collectable)
    {
        target = (GameObject)collectable.transform.parent.gameObject;
        if (target)
        {
            target.SendMessageUpwards("OnCollect", collectable, SendMessageOptions.RequireReceiver);
        }
    }
}
