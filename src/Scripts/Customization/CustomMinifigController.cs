/*
 * Connects User save data with the CustomMinifig children of this object. On load the saved array
 * is kept. At Start each child imports the entry at its own index, or a fresh Male default when
 * there is none, and that data also becomes its reset snapshot. Before User saves, every child is
 * exported and the array is written into the save data.
 */
using UnityEngine;

public class CustomMinifigController : MonoBehaviour
{
    private CustomMinifig[] m_minifigs;
    private CustomMinifigData[] m_minifigData;

    void Awake()
    {
        // Subscribing in Awake, which runs before Start, means a load raised before Start still
        // fills m_minifigData.
        User.onDidLoad += HandleUserDidLoad;
        User.onWillSave += HandleUserWillSave;
    }

    void OnDestroy()
    {
        User.onDidLoad -= HandleUserDidLoad;
        User.onWillSave -= HandleUserWillSave;
    }

    private void HandleUserDidLoad(UserData data)
    {
        m_minifigData = data.customMinifigs;
    }

    private void HandleUserWillSave(UserData data)
    {
        // Before Start has gathered the figures, nothing is written and the save keeps its
        // existing array.
        if (m_minifigs == null)
            return;

        m_minifigData = new CustomMinifigData[m_minifigs.Length];
        for (int i = 0; i < m_minifigs.Length; i++)
        {
            m_minifigData[i] = m_minifigs[i].Export();
        }

        data.customMinifigs = m_minifigData;
    }

    void Start()
    {
        m_minifigs = gameObject.GetComponentsInChildren<CustomMinifig>();

        for (int i = 0; i < m_minifigs.Length; i++)
        {
            // Figures beyond the saved array's length, or all of them when nothing was loaded, get
            // the Male default.
            if (m_minifigData != null && m_minifigData.Length > i)
            {
                m_minifigs[i].m_customMinifigData = m_minifigData[i];
                m_minifigs[i].Import(m_minifigData[i]);
            }
            else
            {
                m_minifigs[i].m_customMinifigData = new CustomMinifigData(MinifigGender.Male);
                m_minifigs[i].Import(m_minifigs[i].m_customMinifigData);
            }
        }
    }
}
