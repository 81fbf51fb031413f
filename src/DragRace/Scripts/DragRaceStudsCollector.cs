/*
 * Places a row of collectible studs ahead of the player after a shift. Each collector takes a
 * number from a shared static counter, prebuilds its studs hidden, and responds only to
 * ShiftingComplete messages carrying that number. A perfect shift leaves the whole row; any other
 * shift keeps only the first numMinStuds studs.
 */
using UnityEngine;

public class DragRaceStudsCollector : MonoBehaviour {
    public GameObject studPrefab;
    private int m_index;
    private Transform m_container;
    private Transform m_player;

    [Range(0.5f, 2f)] public float studDistance = 0.2f;
    public int numMinStuds = 5;
    public int numMaxStuds = 10;

    public static int NUM = 0;

    private void Start() {
        // The pre-increment makes numbering start at 1 after NUM is reset to 0.
        m_index = ++NUM;

        Messenger<bool, int>.AddListener("ShiftingComplete", OnShiftingComplete);

        m_container = transform.FindChild("Container");
        m_player = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Runner");

        float positionZ = 0;

        for (int i = 0; i < numMaxStuds; i++) {
            GameObject go = Instantiate(studPrefab) as GameObject;
            go.GetComponent<CollectionScore>().value = 250;
            go.name = "stud_" + i;
            go.transform.parent = m_container;
            // Studs run along local z, studDistance apart; with 0.2 spacing, stud_9 sits at 1.8.
            go.transform.localPosition = new Vector3(0, 0, positionZ);

            positionZ += studDistance;
        }

        m_container.gameObject.SetActive(false);
    }

    private void OnDestroy() {
        Messenger<bool, int>.RemoveListener("ShiftingComplete", OnShiftingComplete);
    }

    private void OnShiftingComplete(bool perfectShift, int pIndex) {
        if (m_index == pIndex) {
            Vector3 newPosition = m_player.position;
            newPosition.z += 10f;

            transform.position = newPosition;

            m_container.gameObject.SetActive(true);

            if (!perfectShift) {
                // The lookup relies on the stud_i names set in Start; with 5 and 10, studs 5..9
                // are destroyed, leaving five.
                for (int i = numMinStuds; i < numMaxStuds; i++) {
                    GameObject go = m_container.FindChild("stud_" + i).gameObject;

                    Destroy(go);
                }
            }
        }
    }
}
