using UnityEngine;

/// <summary>
/// The minifig customisation panel of the showroom. It works on the minifig the player picked (InputCustomisation
/// broadcasts "Selected"); UIConfirm sends it "Save" to keep that minifig's new look and save the user, and "ResetCustom"
/// to give it back the look last kept.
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
