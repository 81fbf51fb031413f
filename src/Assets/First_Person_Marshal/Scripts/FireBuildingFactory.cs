using UnityEngine;

/// <summary>
/// Sets a burning building up: a fire at each window, floor by floor (height) and window by window (width), on the building's front.
/// </summary>
public class FireBuildingFactory : SingletonBehaviour<FireBuildingFactory> {

    public GameObject firePrefab;
    public float floorHeight = 3;
    public float windowWidth = 3;

    public void CreateBuilding(GameObject building, int height, int width)
    {
        for (int floor = 0; floor < height; floor++)
        {
            for (int window = 0; window < width; window++)
            {
                Vector3 position = new Vector3((window - (width - 1) * 0.5f) * windowWidth, (floor + 0.5f) * floorHeight, 0);
                GameObject fire = Instantiate(firePrefab, building.transform.TransformPoint(position), Quaternion.identity) as GameObject;
                fire.transform.parent = building.transform;
            }
        }
    }
}
