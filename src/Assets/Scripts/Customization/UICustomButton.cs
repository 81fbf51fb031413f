/*
 * Tags a button with the minifig part it edits; it has no behaviour of its own.
 */
using UnityEngine;

public class UICustomButton : MonoBehaviour
{
    public enum MinifigParts
    {
        HeadAccessory = 0,
        Head,
        Body,
        Legs,
    }

    public MinifigParts minifigParts;
}
