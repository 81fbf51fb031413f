/*
 * Shows caught and total enemies as "count/total" in a child label, counting "CreateEnemy" and
 * "CatchEnemy" messages. It subscribes in Awake, so enemies created before Start finds the label
 * are still counted.
 */
using UnityEngine;

public class UICapture : MonoBehaviour 
{
	private int 		count 			= 0;
	private int 		total 			= 0;
	
	private UILabel		m_label 		= null;
	
	void Awake()
	{
		Messenger.AddListener("CreateEnemy", OnCreateEnemy);
		Messenger.AddListener("CatchEnemy", OnCatchEnemy);
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("CreateEnemy", OnCreateEnemy);
		Messenger.RemoveListener("CatchEnemy", OnCatchEnemy);	
	}
	
	void Start() 
	{
		m_label = GetComponentInChildren<UILabel>();
	}
	
	void OnCreateEnemy()
	{
		total++;
	}
	
	void OnCatchEnemy()
	{
		count++;
	}
	
	void Update () 
	{
		if (m_label)
		{
			// Rewritten every frame; e.g. 2 catches of 5 created shows "2/5".
			m_label.text = count + "/" + total;
		}
	}
}
