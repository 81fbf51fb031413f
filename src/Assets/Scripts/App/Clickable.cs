/*
 * Base for objects that ClickableInput finds under the pointer and sends OnClick to by name.
 */
using UnityEngine;

public abstract class Clickable : MonoBehaviour
{
    protected abstract void OnClick();
}
