/*
 * Holds the unlock button that Neighborhood.Awake wires to Purchase.
 */
using UnityEngine;

public class UINeighborhood : MonoBehaviour
{
    public UIButton unlockButton;
}
