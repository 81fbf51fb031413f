/*
 * Marks a cargo prefab with the CargoType flags that CargoFactory files it under.
 */
using UnityEngine;

public class CargoTemplate : MonoBehaviour
{
    public CargoType type;
}
