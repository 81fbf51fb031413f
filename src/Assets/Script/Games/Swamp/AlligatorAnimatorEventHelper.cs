/*
 * When the player enters this trigger, it tells the AlligatorDive above it to start its attack,
 * then ends the attack 0.83 seconds later. m_attack blocks any retrigger until then.
 */
using UnityEngine;

public class AlligatorAnimatorEventHelper : MonoBehaviour {

	private Collider m_collider;
	private bool m_attack;
	private AlligatorDive m_alligatorDive;
	
	void Awake()
	{
		m_collider = gameObject.GetComponent<Collider>();
		// A parent AlligatorDive may be absent, which is why both calls check for null.
		m_alligatorDive = gameObject.GetComponentInParents<AlligatorDive>();
	}
	
	void OnTriggerEnter(Collider collider)
    {
		if(!m_attack){
			if(collider.CompareTag("Player")){
				if(m_alligatorDive != null){
					m_alligatorDive.OnAttack(true);
				}
				
				m_attack = true;
				
            	Invoke("OnAttackComplete", 0.83f);

			}
		}
    }
	
	void OnAttackComplete()
	{
		if(m_alligatorDive != null){
			m_alligatorDive.OnAttack(false);
		}
		m_attack = false;
	}
	
}
