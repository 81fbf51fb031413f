/*
 * Base for input components; target is the object whose position they drive.
 */
using UnityEngine;

public abstract class ObjectInteraction : MonoBehaviour
{
	public InteractableObject target;
}
