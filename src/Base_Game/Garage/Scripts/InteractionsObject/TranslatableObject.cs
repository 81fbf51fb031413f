/*
 * Interactable with no behaviour beyond the inherited position tracking.
 */
using UnityEngine;

public class TranslatableObject : InteractableObject
{
}
