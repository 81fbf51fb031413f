/*
 * Moves a vehicle through a queue of cargo jobs received on the "<type>_Transport" message. For
 * each job, Transport drives to the unload lot, unloads, drives to the load lot and loads,
 * broadcasting progress messages. Every step waits until m_arrived becomes true again. The base
 * hooks are empty, so subclass overrides or outside calls to SetArrived must set it for each step.
 * When the queue empties the vehicle drives to its park position and turns 180 degrees, and a job
 * pushed during that trip restarts Transport.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TransportCargo : MonoBehaviour {
	
	public enum State {
		Idle,
		Load,
		Unload
	}
	
	public CargoLoadingType type;
	public Transform parkTransform;
	public Transform spot;
	
	protected CargoLoading m_current;
	protected State m_state;
	/// <summary>
	/// The object being carried. UnloadCargo takes new cargo from the lot only when this is null,
	/// and it is cleared after each job.
	/// </summary>
	public GameObject m_currentCargo;
	
	private NavMeshAgent m_navAgent;
	
	protected List<CargoLoading> m_cargo = new List<CargoLoading>();
	/// <summary>
	/// Starts true, so the first pushed job begins at once.
	/// </summary>
	protected bool m_arrived = true;
	
	protected virtual void Awake() {
		Messenger<CargoLoading>.AddListener(type.ToString()+"_Transport", OnPush);
		m_navAgent = transform.GetComponent<NavMeshAgent>();
	}	
	
	void OnDestroy() {
		Messenger<CargoLoading>.RemoveListener(type.ToString()+"_Transport", OnPush);
	}	
	
	/// <summary>
	/// The job is always queued, but starts only if there is no current job and the vehicle has
	/// arrived. Otherwise Transport picks m_cargo[0] after the current job or from its parking
	/// loop.
	/// </summary>
	protected void OnPush(CargoLoading cargo) {
		m_cargo.Add(cargo);
		if(m_current == null && m_arrived) {
			m_current = m_cargo[0];
			OnTransport();	
		}
	}
	
	protected void OnPop(CargoLoading cargo) {
		if(m_cargo.Contains(cargo)) {
			m_cargo.Remove(cargo);
		}
	}
	
	public void SetArrived(bool e) {
		m_arrived = e;
	}
	
	protected virtual void Destination(CargoLot lot) {}
	protected virtual void Destination(Vector3 dest) {}
	
	protected virtual void BeginUnload() {}
	protected virtual void FinishUnload() {}
	protected virtual void BeginLoad(){}
	protected virtual void FinishLoad() {}
	
	protected virtual void UnloadCargo() {
		if (m_currentCargo == null) {
			m_currentCargo = m_current.unload.UnloadCargo();
		}
		if (m_currentCargo != null) {
			m_currentCargo.transform.parent = spot;
			m_currentCargo.transform.localPosition = Vector3.zero;
			m_currentCargo.transform.localRotation = Quaternion.identity;
		}
	}
	
	protected virtual void LoadCargo() {
		if (m_currentCargo != null) {
			m_currentCargo.transform.parent = null;
			m_current.load.LoadCargo(m_currentCargo, true);
		}
	}
	
	bool HasReachedFinalDestination() {
	    NavMeshAgent agent = GetComponent<NavMeshAgent>();
	    // Counts as arrived when within the stopping distance and either the agent has no path or
	    // its velocity is zero.
	    if (agent.remainingDistance <= agent.stoppingDistance) // Necesarry distance to target
	        if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
	            return true;
	    return false;
	}
	
	IEnumerator UpdateDirection() {
		float elapsedTime = 0;
        float time = 0.5f;
		while (elapsedTime <= time) {
			// Slerps from 0 to 180 degrees over 0.5 s. At 0.25 s the fraction is 0.5, about 90
			// degrees. The final line sets exactly 180, since the last step can stop short.
			transform.localRotation = Quaternion.Slerp(Quaternion.Euler(new Vector3(0,0,0)), Quaternion.Euler(new Vector3(0,180,0)), (elapsedTime / time));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
		
		yield return 0;	
	
	}
	
	void OnTransport() {
		// Stops a running turn or parking loop before starting the next job.
		StopAllCoroutines();
		StartCoroutine("Transport");
	}
	
	IEnumerator Transport() {	
		
		// TrainTutorial listens for this "Transport" message to highlight the vehicle.
		Messenger<GameObject>.Broadcast("Transport", this.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
		m_arrived = false;
		m_state = State.Unload;
		Destination(m_current.unload);
		while(!m_arrived) {
			yield return 0;	
		}
	
		m_arrived = false;
		BeginUnload();
		while(!m_arrived) {
			yield return 0;	
		}			
		
		UnloadCargo();

		m_arrived = false;
		FinishUnload();
		while(!m_arrived) {
			yield return 0;	
		}
		
		Messenger<CargoLot>.Broadcast("UnloadedCargo", m_current.unload, MessengerMode.DONT_REQUIRE_LISTENER);	
		m_arrived = false;
		m_state = State.Load;
		Destination(m_current.load);			
		while(!m_arrived) {
			yield return 0;	
		}	

		m_arrived = false;
		BeginLoad();
		while(!m_arrived) {
			yield return 0;	
		}	
		
		LoadCargo();		
		
		m_arrived = false;
		FinishLoad();
		while(!m_arrived) {
			yield return 0;	
		}
		
		Messenger<CargoLot>.Broadcast("LoadedCargo", m_current.load, MessengerMode.DONT_REQUIRE_LISTENER);
		// Removing the finished job makes the next queued job m_cargo[0].
		OnPop(m_current);		
		m_current = null;
		m_currentCargo = null;
		
		Messenger.Broadcast("CompleteTransport", MessengerMode.DONT_REQUIRE_LISTENER);		
		m_state = State.Idle;
		
		if (m_cargo.Count == 0) {
			m_arrived = false;
			Destination(parkTransform.position);
			// While parking m_arrived is false, so OnPush does not start a job. This loop checks
			// the queue every frame instead.
			while(!m_arrived) {
				if (m_current == null && m_cargo.Count > 0) {
					m_current = m_cargo[0];
					OnTransport();	
					yield break;
				}				
				yield return 0;
			}
			
			if (m_navAgent != null) {
				StartCoroutine(UpdateDirection());
			}
		} else if (m_current == null && m_cargo.Count > 0) {
			m_current = m_cargo[0];
			OnTransport();
			yield break;
		}
	}
}
