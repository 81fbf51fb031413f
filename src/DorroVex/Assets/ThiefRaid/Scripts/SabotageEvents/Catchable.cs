/*
 * An enemy that can be caught once. Start broadcasts "CreateEnemy" and listens for
 * "CompleteLevel", which marks the level as completed. The OnCatch message disables movement
 * through OnSetMovementEnabled, sets the animator's "pushed" value and broadcasts "CatchEnemy". If
 * there is a catch sequence prefab and the level is not complete, the prefab is spawned dressed
 * like this character, wire sounds are broadcast and the enemy is destroyed at once. Otherwise the
 * enemy is destroyed after 4 seconds.
 */
using UnityEngine;

public class Catchable : MonoBehaviour
{
    #region Properties
    public GameObject catchSequencePrefab;
    private bool m_caught;
    private bool m_completed;
    #endregion
    #region MonoBehaviour
    private void Start()
    {
        Messenger.Broadcast("CreateEnemy", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
    }

    private void OnDestroy()
    {
        // Removing the listener stops "CompleteLevel" from calling back into a destroyed object.
        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
    }

    private void OnCatch()
    {
        // Repeated catch messages are ignored after the first.
        if (m_caught)
        {
            return;
        }

        SendMessage("OnSetMovementEnabled", false, SendMessageOptions.DontRequireReceiver);
        GetComponentInChildren<Animator>().SetBool("pushed", true);
        m_caught = true;
        Messenger.Broadcast("CatchEnemy", MessengerMode.DONT_REQUIRE_LISTENER);
        if (null != catchSequencePrefab && !m_completed)
        {
            // The sequence spawns where the enemy stands, turned 90 degrees about the vertical
            // axis.
            GameObject obj = Instantiate(catchSequencePrefab, transform.position, transform.rotation * Quaternion.AngleAxis(-90,Vector3.up)) as GameObject;

            Transform minifig = obj.transform.FindChild("Burglar");
            SkinnedMeshRenderer smr = obj.transform.FindChild("mesh_Burglar_LOD0").GetComponent<SkinnedMeshRenderer>();
            MinifigAccessory [] accs = GetComponentsInChildren<MinifigAccessory>();
            AccessoryData[] accData = new AccessoryData[accs.Length];
            for (int i = 0; i < accs.Length;i++)
            {
                // Stripping "(Clone)" from instantiated accessory names leaves names that match
                // the original objects.
                accData[i] = new AccessoryData(accs[i].name.Replace("(Clone)",string.Empty));
            }
            // The outfit is described by this character's skinned mesh material name plus the
            // accessory names, and it is applied to the spawned "Burglar" child.
            MinifigData data = new MinifigData(GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name, accData);
            SingletonBehaviour<MinifigFactory>.Instance.Outfit(minifig,new SkinnedMeshRenderer[]{smr},data);

            Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.WireDown,null, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.WireUp,null, MessengerMode.DONT_REQUIRE_LISTENER);

            Destroy(gameObject);
        }
        else
        {
            // Don't have one, destory current!
            Destroy(gameObject, 4);
        }
    }

    private void OnCompleteLevel(bool win)
    {
        m_completed = true;
    }
    #endregion
}
