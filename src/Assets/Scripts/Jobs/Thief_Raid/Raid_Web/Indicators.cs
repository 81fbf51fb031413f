using UnityEngine;
using System.Collections.Generic;

// The radar of the thief raid: an arrow toward each thief out of view.
public class Indicators : MonoBehaviour
{
	public GameObject indicatorPrefab;
	
	private bool m_enabled = false;
	private Dictionary<GameObject, GameObject> m_indicators = new Dictionary<GameObject, GameObject>();
	
	public void SetEnable(bool e)
	{
		m_enabled = e;
		
		if (m_enabled && m_indicators.Count == 0)
		{
			Transform player = GameObject.FindWithTag("Player").transform;
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
			{
				GameObject indicator = Instantiate(indicatorPrefab) as GameObject;
				indicator.transform.parent = transform;
				OffScreenIndicator arrow = indicator.GetComponent<OffScreenIndicator>();
				arrow.player = player;
				arrow.target = enemy.transform;
				m_indicators.Add(enemy, indicator);
			}
		}
	}
	
	void Update()
	{
		foreach (KeyValuePair<GameObject, GameObject> indicator in m_indicators)
		{
			indicator.Value.SetActive(m_enabled && indicator.Key != null && !MathUtil.IsInViewport(indicator.Key.transform.position));
		}
	}
}
