/*
 * Scatters unlocked minifigs around this object at scene start, each under its own copy of a
 * holder prefab, and gives the most recently unlocked one a badge.
 */
using UnityEngine;

public class MinifigFarmSpawner : MonoBehaviour {

    public GameObject prefab;
    public GameObject badgePrefab;

    /// <summary>
    /// Half the side of the spawn area; offsets are drawn separately on X and Z, so the area is a
    /// square, not a circle.
    /// </summary>
    public float radius = 50f;

    void Start () 
    {
        // create minifigs, excluding the most recently unlocked one
        GameObject[] minifigs = MinifigFactory.Instance.CreateAllUnlockedExceptThisOne(User.Instance.lastMinifigUnlocked);
        for(int i = 0; i < minifigs.Length; i++)
        {
            Vector3 pos = transform.position + new Vector3 (Random.Range (-radius, radius), 0, Random.Range (-radius, radius));
            GameObject parent = Instantiate(prefab, pos, Quaternion.identity) as GameObject;

            minifigs[i].transform.parent = parent.transform;
            minifigs[i].transform.localPosition = Vector3.zero;
            minifigs[i].transform.localRotation = Quaternion.identity;
        }

        // Needs a name that is in the catalogue and unlocked for the user; that minifig was left
        // out of the batch above so it appears once, with the badge.
        if( MinifigFactory.Instance.Exists(User.Instance.lastMinifigUnlocked) && 
            !string.IsNullOrEmpty(User.Instance.lastMinifigUnlocked) &&
            User.Instance.GetMinifigUnlocked(User.Instance.lastMinifigUnlocked) )
        {
            GameObject last = MinifigFactory.Instance.Create(User.Instance.lastMinifigUnlocked);
            Vector3 pos = transform.position + new Vector3 (Random.Range (-radius, radius), 0, Random.Range (-radius, radius));
            GameObject parent = Instantiate(prefab, pos, Quaternion.identity) as GameObject;

            GameObject badge = Instantiate(badgePrefab, Vector3.zero, Quaternion.identity) as GameObject;
            badge.transform.parent = parent.transform;
            badge.transform.localPosition = Vector3.up * 2f;

            last.transform.parent = parent.transform;
            last.transform.localPosition = Vector3.zero;
            last.transform.localRotation = Quaternion.identity;

            // Clearing the name shows the badge only the first time this runs after the unlock.
            User.Instance.lastMinifigUnlocked = string.Empty;
        }
        
        // The holder template is destroyed once every copy has been made.
        Destroy(prefab);
    }
}
