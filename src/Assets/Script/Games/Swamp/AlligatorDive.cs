/*
 * Sinks the alligator toward divedepth whenever any target is within distanceMin, and otherwise
 * eases it back to y = 0. Starting a dive also cancels an attack in progress. Targets are gathered
 * once in Awake: the first "Enemy"-tagged object and the first PhysicsVehicleBase, each only if
 * found.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class AlligatorDive : MonoBehaviour {

	public float speed = 1;
	public float distanceMin = 20;
	public float divedepth = -1;
	
	private bool m_dive;
	private Animator m_animator;
	private Transform m_transform;
	private List<Transform> m_targets = new List<Transform>();
	
	// Use this for initialization
	void Awake () {
		m_transform = GetComponent<Transform>();
		m_animator = GetComponent<Animator>();
		GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
		
		if(enemy != null){
			m_targets.Add(enemy.GetComponent<Transform>());
		}
		
		PhysicsVehicleBase player = (PhysicsVehicleBase) GameObject.FindObjectOfType( typeof(PhysicsVehicleBase) );
		
		if(player != null){
			m_targets.Add(player.GetComponent<Transform>());
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		m_dive = false;
		
		// A single target in range is enough to dive. The flag is reset each frame, so the dive
		// ends once all targets are beyond distanceMin.
		for(var i = 0 ; i < m_targets.Count; i++){
			float distance = Vector3.Distance(m_transform.position, m_targets[i].position);
			
			if(distance <= distanceMin){
				m_dive = true;
			}
		}
		
		float depth = 0;
		
		
		
		if(m_dive){
			if(m_animator.GetBool("Attack"))
			{
				OnAttack(false);
			}
			
			depth = divedepth;
		}
		
		
		
		// Lerp moves a fraction speed*deltaTime of the remaining gap each frame, so the motion
		// slows as it nears the goal. With speed 1 at 60 fps, that is 1/60 of the gap per frame.
		// Lerp clamps t, so speed*deltaTime of 1 or more snaps straight to the goal.
		m_transform.position = Vector3.Lerp(m_transform.position, new Vector3(m_transform.position.x, depth, m_transform.position.z), speed * Time.deltaTime);
		
	}
	
	
	
	
	public void OnAttack(bool e)
	{
		m_animator.SetBool("Attack", e);
	}
	
	
	
}
