/*
 * Registers this object with FireBuildingFactory on Awake, passing its height and width.
 */
using UnityEngine;

public class FireBuilding : MonoBehaviour {

    public int height = 2;
    public int width = 2;

    void Awake()
    { 
        FireBuildingFactory.Instance.CreateBuilding(gameObject, height, width);
    }
}
