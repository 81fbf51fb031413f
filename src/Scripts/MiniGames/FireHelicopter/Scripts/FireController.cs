/*
 * Spawns fires at the controller's child transforms once the intro ends and counts them as they go
 * out. Start collects and shuffles the children as open spawn points. The "CompleteIntro" message
 * then spawns, for each prefab, the paired count, using each point once. OnFireExtinguished
 * receives each fire that goes out. When the extinguished count reaches the spawned count, it
 * awards that fire's studs directly and broadcasts "CompleteLevel" true. Otherwise it bursts studs
 * out that are auto-collected one after another. Any "CompleteLevel" message sets m_completed,
 * after which extinguish events are ignored.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class FireController : MonoBehaviour
    {
        /// <summary>
        /// m_firePrefab and m_numFiresToSpawn are parallel arrays, so entry i of the counts belongs
        /// to prefab i. The counts array therefore needs at least as many entries as the prefab
        /// array.
        /// </summary>
        [SerializeField]
        private GameObject[] m_firePrefab;
        [SerializeField]
        private int[] m_numFiresToSpawn;
        [SerializeField]
        private GameObject m_studPrefab;

        private List<Transform> m_openSpawns = new List<Transform>();

        private int m_totalSpawnedFires;
        private int m_totalExtinguishedFires;
        private bool m_completed;

        public int TotalSpawnedFires
        {
            get
            {
                return m_totalSpawnedFires;
            }
        }

        public int TotalExtinguishedFires
        {
            get
            {
                return m_totalExtinguishedFires;
            }
        }

        private void Awake()
        {
            Messenger.AddListener("CompleteIntro", OnCompleteIntro);
            Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
            Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
        }

        private void Start()
        {
            // Enumerating a Transform yields only its direct children, so only those become spawn
            // points.
            foreach (Transform spawn in transform)
            {
                m_openSpawns.Add(spawn);
            }

            // Shuffling once here and then always taking index 0 gives a random spawn order.
            m_openSpawns.Shuffle();
        }

        private void OnCompleteIntro()
        {
            // Prefabs are spawned in array order, so later prefabs only get the points earlier
            // ones left.
            for (int i = 0; i < m_firePrefab.Length; i++)
            {
                SpawnRandom(m_firePrefab[i], m_numFiresToSpawn[i]);
            }
        }

        private void OnCompleteLevel(bool win)
        {
            m_completed = true;
        }

        private void SpawnRandom(GameObject prefab, int count)
        {
            // The count is capped by the points left; for example, asking for 8 with 5 open points
            // spawns 5.
            if (count > m_openSpawns.Count) count = m_openSpawns.Count;

            for (int i = 0; m_openSpawns.Count > 0 && i < count; i++)
            {
                // Each fire is placed at the first open point and parented to it. Removing that
                // point afterwards ensures no point holds two fires.
                GameObject instance = Instantiate(prefab, m_openSpawns[0].position, Quaternion.identity) as GameObject;
                instance.transform.SetParent(m_openSpawns[0]);

                m_totalSpawnedFires++;
                m_openSpawns.RemoveAt(0);

                Messenger<FireHelicopterAudio.AudioData>.Broadcast("Audio", new FireHelicopterAudio.AudioData(FireHelicopterAudio.AudioType.Burning, instance, string.Empty));
                Messenger<GameObject, IndicatorType>.Broadcast("CreateIndicator", instance, IndicatorType.Fire);
            }
        }

        public void OnFireExtinguished(Fire fire)
        {
            // Once the level is completed, whether won or lost, no more indicators, audio or studs
            // come from extinguished fires.
            if (m_completed) return;

            Messenger<GameObject>.Broadcast("DestroyIndicator", fire.gameObject);
            Messenger<FireHelicopterAudio.AudioData>.Broadcast("Audio", new FireHelicopterAudio.AudioData(FireHelicopterAudio.AudioType.Extinguish, fire.gameObject, string.Empty));

            m_totalExtinguishedFires++;
            // Because the test is >=, the last fire ends the level. Its studs go straight to the
            // StudCounter instead of being spawned.
            if (m_totalExtinguishedFires >= m_totalSpawnedFires)
            {
                FindObjectOfType<StudCounter>().AddStuds(fire.StudValue);
                Messenger<bool>.Broadcast("CompleteLevel", true);
            }
            else
            {
                // Collection is spread over half a second. For example, a StudValue of 4 gives
                // interpTime 0.125 and delays of 0.5, 0.625, 0.75 and 0.875 seconds.
                float interpTime = 0.5f / fire.StudValue;
                for (int i = 0; i < fire.StudValue; i++)
                {
                    // Each stud appears one unit above the fire, offset by up to one unit in x and
                    // z. It is then pushed away from the fire at speed 5.
                    GameObject studInstance = Instantiate(m_studPrefab, fire.transform.position + Vector3.up + new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)), Quaternion.identity) as GameObject;
                    Rigidbody rb = studInstance.AddComponent<Rigidbody>();
                    rb.AddForce((studInstance.transform.position - fire.transform.position).normalized * 5.0f, ForceMode.VelocityChange);

                    StartCoroutine(CollectAfterSeconds(studInstance.GetComponent<Collectable>(), 0.5f + (i * interpTime)));
                }
            }
        }

        /// <summary>
        /// After the delay, the Rigidbody added at spawn is removed so the stud stops being
        /// simulated. Listeners are then asked to auto-collect it and play the stud sound, with
        /// DONT_REQUIRE_LISTENER passed on both broadcasts.
        /// </summary>
        private IEnumerator CollectAfterSeconds(Collectable collectable, float delay)
        {
            yield return new WaitForSeconds(delay);

            Destroy(collectable.GetComponent<Rigidbody>());
            Messenger<Collectable>.Broadcast("OnAutoCollect", collectable, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.StudCollected, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
