/*
 * Pre-instantiates a fixed number of inactive copies of each prefab under this object and hands
 * them out in rotation by prefab name. GetNext never empties a slot, so requesting more objects
 * than the pool holds reuses the oldest ones, even if they are still active.
 * RecallAllObjectsForType deactivates every copy of one prefab. instance refers to the most
 * recently awakened pool.
 */
using UnityEngine;
public class CircularObjectPool : MonoBehaviour {

    public static CircularObjectPool instance;

    public GameObject[] _prefabs;
    public CircularBuffer<GameObject>[] _objects;

    /// <summary>
    /// This is the copy count per prefab, matched by index, so it needs at least as many entries as
    /// _prefabs.
    /// </summary>
    public int[] _bufferAmount;
    

    // Use this for initialization
    void Awake () {
        instance = this;
        init();
	}

    void init()
    {
        _objects = new CircularBuffer<GameObject>[_prefabs.Length];
        int i = 0;
        foreach(GameObject go in _prefabs)
        {
            _objects[i] = new CircularBuffer<GameObject>(_bufferAmount[i]);
            for(int j=0; j<_bufferAmount[i]; j++)
            {
                GameObject g = Instantiate(go) as GameObject;
                // Renaming drops the "(Clone)" suffix Unity adds, so copies keep the prefab's
                // name.
                g.name = go.name;

                g.SetActive(false);
                g.transform.parent = transform;
                _objects[i].Add(g);
            }
            i++;
        }
    }

    public GameObject GetObjectForType(string objectType)
    {
        for(int i=0; i<_prefabs.Length; i++)
        {
            GameObject go = _prefabs[i];
            // Lookup is by prefab name; the first prefab with a matching name wins, and an unknown
            // name returns null.
            if(go.name == objectType)
            {
                GameObject result = _objects[i].GetNext();
                result.SetActive(true);
                return result;
            } 
        }
        return null;
    }

    public void RecallAllObjectsForType(string objectType)
    {
        for (int i = 0; i < _prefabs.Length; i++)
        {
            GameObject go = _prefabs[i];
            if (go.name == objectType)
            {
                for (int o = 0; o < _objects[i].Size; o++)
                {
                    _objects[i][o].SetActive(false);
                }
            }
        }
    }
}
