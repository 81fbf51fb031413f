/*
 * Scatters random prefabs, each at a random yaw, inside a width-by-length rectangle centred on
 * this object. Start places spawnCount instances and tries up to tryToSpawn random points for
 * each, rejecting any point closer than distance to an earlier placement. SpawnInRadius adds more
 * around a given point, clamped to the same rectangle. Gizmos outline the rectangle in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TopDown {
    public class TopDownSpawner : MonoBehaviour {
        public GameObject[] prefab;
        public int spawnCount = 5;

        public float width = 10;
        public float length = 10;
        public float distance;
        public int tryToSpawn = 30;

        int type;
        List<Vector3> positions = new List<Vector3>();

        void Start (){
            for (int i = 0; i < spawnCount; i++) {
                Vector3 pos = Vector3.zero;
                for (int j = 0; j < tryToSpawn; j++) {
                    // Subtracting half the width centres the range, so a width of 10 gives offsets
                    // from -5 to 5.
                    float x = Random.Range(0f, width) - width * 0.5f;
                    float z = Random.Range(0f, length) - length * 0.5f;

                    pos = transform.position + new Vector3(x, 0f, z);
                    bool overlap = false;
                    foreach (Vector3 posi in positions) {
                        if (Vector3.Distance(posi, pos) < distance) {
                            overlap = true;
                            // With tryToSpawn 30, distance is halved if attempt 15 overlaps. The
                            // change lasts for all later spawns because it overwrites the field.
                            // With an odd count such as 31, j never equals 15.5, so no halving
                            // happens.
                            if (j == tryToSpawn * 0.5f) {
                                distance = distance * 0.5f;
                            }
                            // On the last attempt the overlap is accepted and the instance goes at
                            // the spawner's own position.
                            if (j == tryToSpawn - 1) {
                                overlap = false;
                                pos = transform.position;
                            }
                            break;
                        }
                    }

                    if (!overlap) {
                        type = Random.Range(0, prefab.Length);
                        positions.Add(pos);
                        Instantiate(prefab[type], pos, Quaternion.Euler(new Vector3(0f, Random.Range(0f, 360f), 0f)));
                        // Setting j to tryToSpawn ends the retries once an instance is placed.
                        j = tryToSpawn;
                    }
                }
            }
        }

        public void SpawnInRadius (int count, Vector3 position, float radius) {
            for (int i = 0; i < count; i++) {
                Vector3 target = MathUtil.RandomDirection();
                target.y = 0;
                // Random.value scales the flattened direction by a random fraction of radius.
                // Clamping then keeps the point inside the rectangle at the spawner's height.
                // These positions are not recorded, so Start's spacing check never sees them.
                Vector3 pos = position + target * radius * Random.value;
                pos.x = Mathf.Clamp(pos.x, transform.position.x - width * 0.5f, transform.position.x + width * 0.5f);
                pos.z = Mathf.Clamp(pos.z, transform.position.z - length * 0.5f, transform.position.z + length * 0.5f);
                pos.y = transform.position.y;
                type = Random.Range(0, prefab.Length);
                Instantiate(prefab[type], pos, Quaternion.Euler(new Vector3(0f, Random.Range(0f, 360f), 0f)));
            }
        }

        void OnDrawGizmos () {
            float x = transform.position.x - width * 0.5f;
            float z = transform.position.z - length * 0.5f;
            Vector3 init = new Vector3(x, transform.position.y, z); 
            Vector3 end = new Vector3(x + width, transform.position.y, z + length); 

            Gizmos.color = Color.cyan;
            Gizmos.DrawRay(init, new Vector3(0, 0, length));
            Gizmos.DrawRay(init, new Vector3(width, 0, 0));
            Gizmos.DrawRay(end, new Vector3(0, 0, -length));
            Gizmos.DrawRay(end, new Vector3(-width, 0, 0));
        }
    }
}
