/*
 * On click, destroys the assigned target object.
 */
using UnityEngine;

public class DestroyTargetOnClick : MonoBehaviour
{
    public GameObject target;

    public void OnClick()
    {
        Destroy(target);
    }
}
