/*
 * Swaps a thumbnail for an expanded root panel on hover, driven by a four-state machine in Update.
 * Awake ties UIEventTrigger hover over to Expand and hover out to Contract. In the Expand state
 * the expand coroutine is started once; it activates root, tweens it to full scale and then moves
 * to IdleOpen. IdleOpen waits delayToContract seconds without hover before switching to Contract,
 * which shrinks the panel and restores the thumbnail. Contract and Release only clear m_hover;
 * Hold resets the timer and forces IdleOpen.
 */
using System.Collections;
using UnityEngine;

public class UIExpandObject : MonoBehaviour
{
	enum State
	{
		IdleClosed,
		Expand,
		IdleOpen,
		Contract
	}
	
	public GameObject thumbnail;
	public GameObject root;
	
	private float m_time;
	private State m_state;
	private bool m_hover;
	private bool m_started;
	
	private UIEventTrigger m_eventTrigger;
	
	public float duration = 0.5f;
	public float delayToContract = 0.5f;

	
	void Awake()
	{
		m_eventTrigger = GetComponent<UIEventTrigger>();
		if(m_eventTrigger != null)
		{
			EventDelegate.Add(m_eventTrigger.onHoverOut, Contract);
			// Overrides any inspector value whenever a UIEventTrigger is present.
			delayToContract = 0.5f;
			EventDelegate.Add(m_eventTrigger.onHoverOver, Expand);
		}
	}
	
	// Use this for initialization
	void Start ()
	{	
		thumbnail.SetActive(true);
		root.SetActive(false);
	}
	
	public void Expand()
	{
		m_hover = true;
		SetState(State.Expand);
	}
	
	public void Release()
	{
		m_hover = false;
	}
	
	public void Hold()
	{
		m_time = 0;
		m_hover = true;
		SetState(State.IdleOpen);
	}
	
	
	public void Contract()
	{
		m_hover = false;
	}
	
	IEnumerator DoExpand()
	{
		root.SetActive(true);
		thumbnail.SetActive(false);
		TweenScale.Begin(root, duration, Vector3.one);
		yield return new WaitForSeconds(duration);
		SetState(State.IdleOpen);
	}
	
	
	IEnumerator DoContract()
	{
		TweenScale.Begin(root, duration, new Vector3(0.2f, 0.2f, 1f));
		// The thumbnail returns halfway through the shrink. With duration 0.5 it swaps back at
		// 0.25 s and cuts the rest of the tween.
		yield return new WaitForSeconds(duration * 0.5f);
		thumbnail.SetActive(true);
		root.SetActive(false);
		SetState(State.IdleClosed);
	}
	
	/// <summary>
	/// Resetting m_started lets the new state's coroutine start once. Resetting m_time restarts the
	/// IdleOpen delay.
	/// </summary>
	private void SetState(State state)
	{
		m_state = state;
		m_time = 0;
		m_started = false;
	}
	
	void Update()
	{
		switch(m_state)
		{
			case State.IdleClosed:
			break;
			
			case State.Expand:
				if(m_hover && !m_started)
				{
					m_started = true;
					// String-based StopCoroutine stops only coroutines started by name, which is
					// why both coroutines are started with strings.
					StopCoroutine("DoContract");
					StartCoroutine("DoExpand");
				}
				
			break;
			
			case State.IdleOpen:
				if(!m_hover)
				{
					m_time += Time.deltaTime;
					// Time accrues only while unhovered. With delayToContract 0.5 the panel starts
					// closing after 0.5 s away.
					if(m_time > delayToContract)
					{
						SetState(State.Contract);
					}
				}
			break;
			
			case State.Contract:
				if(!m_hover && !m_started)
				{
					m_started = true;
					StopCoroutine("DoExpand");
					StartCoroutine("DoContract");
				}
	
			break;
		}
	}
}
