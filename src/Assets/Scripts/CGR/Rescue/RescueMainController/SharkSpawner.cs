/*
 * Spawns the shark prefab as a child of each newly created boat, though not every time. It
 * subscribes to the boat-creation message in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class SharkSpawner : MonoBehaviour 
{
    public GameObject           prefab;

    void Awake ()
    {
        Messenger<GameObject>.AddListener("OnCreateBoat", OnCreateBoat);
    }

    void OnCreateBoat (GameObject boatObj)
    {
        // The integer Range excludes 3, so a shark appears one time in three.
        int chance = Random.Range(0, 3);
        if (chance == 1) {
            GameObject shark = Instantiate(prefab, boatObj.transform.position, Quaternion.identity) as GameObject;
            shark.transform.parent = boatObj.transform;
        }
    }

    void OnDestroy ()
    {
        Messenger<GameObject>.RemoveListener("OnCreateBoat", OnCreateBoat);
    }
}
