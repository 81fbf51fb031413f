/*
 * Start only waits one frame and VerifyVersion has no body; CreatePopup instantiates the prefab
 * and fills its UILabels by object name from m_services.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VersionControl : MonoBehaviour
{
	public GameObject prefab = null;

	private LegoIDServices m_services;
	
	private static Dictionary<string, int> pk;

	// Use this for initialization
	IEnumerator Start ()
	{
		yield return 0;
	}

	void VerifyVersion()
	{
	}
	
	void CreatePopup(bool retired = true)
	{
		GameObject obj = Instantiate(prefab) as GameObject;

		UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
		for(int i = 0; i < labels.Length; ++i)
		{
			// Title and ButtonText get upper-cased text, Text shows the retired or version message
			// depending on retired, and any other label is blanked.
			switch(labels[i].name)
			{
			case "Title":
				labels[i].text = m_services.Warning.ToUpper();
				break;
			case "Text":
				if(retired)
				{
					labels[i].text = m_services.RetiredText;
				}
				else
				{
					labels[i].text = m_services.VersionText;
				}
				break;
			case "ButtonText":
				labels[i].text = m_services.WarningButton.ToUpper();
				break;
			default:
				labels[i].text = string.Empty;
				break;
			}
		}
	}
}
