using UnityEngine;

/// <summary>
/// The minifig customisation panel of the showroom. It works on the minifig the player picked (InputCustomisation
/// broadcasts "Selected"); the part buttons send it the part changes by CustomMinifig's names, which it hands to that
/// minifig; UIConfirm sends it "Save" to keep that minifig's new look and save the user, and "ResetCustom" to give it
/// back the look last kept.
/// </summary>
public class UICustomMinifig : MonoBehaviour
{
	private CustomMinifig m_minifig;

	void Awake()
	{
		Messenger<GameObject>.AddListener("Selected", OnSelected);
	}

	void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener("Selected", OnSelected);
	}

	void OnSelected(GameObject target)
	{
		m_minifig = target.GetComponent<CustomMinifig>();
	}

	void PrevHeadAccessory() { if (m_minifig) m_minifig.PrevHeadAccessory(); }
	void NextHeadAccessory() { if (m_minifig) m_minifig.NextHeadAccessory(); }
	void PrevHead() { if (m_minifig) m_minifig.PrevHead(); }
	void NextHead() { if (m_minifig) m_minifig.NextHead(); }
	void PrevBody() { if (m_minifig) m_minifig.PrevBody(); }
	void NextBody() { if (m_minifig) m_minifig.NextBody(); }
	void PrevLegs() { if (m_minifig) m_minifig.PrevLegs(); }
	void NextLegs() { if (m_minifig) m_minifig.NextLegs(); }

	void ResetCustom()
	{
		if (m_minifig)
		{
			m_minifig.ResetCustom();
		}
	}

	void Save()
	{
		if (m_minifig)
		{
			m_minifig.Save();
			SingletonBehaviour<User>.Instance.Save();
		}
	}
}
