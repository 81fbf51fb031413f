/*
 * Interaction type adding nothing to the inherited target field.
 */
using UnityEngine;

public class ScrollInteraction : ObjectInteraction
{

}
