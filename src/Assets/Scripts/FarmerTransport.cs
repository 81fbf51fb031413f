/*
 * Walks a NavAgentSeek agent to a lot's spot and learns it has arrived from trigger contacts
 * rather than from distance. On unload it takes the cargo out of the unload lot and drives that
 * cargo's Animator speed. Short waits mark the other load and unload steps as done.
 */
using UnityEngine;
using System.Collections;

public class FarmerTransport : TransportCargo
{
	NavAgentSeek m_agent;
	Animator     m_animator;

	protected override void Awake()
	{
		m_agent = GetComponent<NavAgentSeek>();

		if (parkTransform != null)
		{
			transform.position = parkTransform.position;
			transform.forward  = parkTransform.forward;
		}

		base.Awake();
	}

	void OnTriggerEnter(Collider other)
	{
		CargoLot lot = other.gameObject.GetComponentInParent<CargoLot>();
		if (lot != null && m_current != null)
		{
			// Only the lot that matches the current step counts: the unload lot while unloading
			// and the load lot while loading. Any other lot is ignored.
			if (m_state == TransportCargo.State.Unload && lot.id == m_current.unload.id)
			{
				// start audio
				Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Cow_Unload, null, MessengerMode.DONT_REQUIRE_LISTENER);

				m_arrived        = true;
			}
			else
			if (m_state == TransportCargo.State.Load && lot.id == m_current.load.id)
			{
				// start audio
				Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Cow_Load, null, MessengerMode.DONT_REQUIRE_LISTENER);

				m_arrived        = true;
			}
		}
		else
		if (other.CompareTag("Finish") && m_state == TransportCargo.State.Unload)
		{
			m_arrived = true;
		}
	}

	protected override void Destination(CargoLot lot)
	{
		m_agent.SetDestination(lot.spotTransform.position);
	}

	protected override void Destination(Vector3 dest)
	{
		m_agent.SetDestination(dest);
	}

	protected override void BeginLoad()
	{
		if (m_animator != null)
		{
			m_animator.SetFloat("speed", 0);
		}

		StartCoroutine("Wait");
	}

	protected override void FinishLoad()
	{
		StartCoroutine("Wait");
	}

	protected override void BeginUnload()
	{
		m_currentCargo = m_current.unload.UnloadCargo();
		m_animator     = m_currentCargo.GetComponentInChildren<Animator>();
		
		StartCoroutine("Wait");
	}

	protected override void FinishUnload()
	{
		if (m_animator != null)
		{
			m_animator.SetFloat("speed", 1);
		}

		// Unlike the other steps, this one arrives at once, without the half-second wait.
		m_arrived = true;
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(0.5f);

		m_arrived = true;
	}
}
