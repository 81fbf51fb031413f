/*
 * Times one tutorial popup and hands control back to the owning MinigameTutorial when it closes.
 * Awake hides the attached objects and subscribes to the "NextStepTutorial" message, and Start
 * finds the parent tutorial and shows them. Update adds up elapsed time and decides when to close.
 * NextStep can advance the tutorial, then destroys this popup, whose OnDestroy destroys the
 * attached objects and unsubscribes.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour
{
	public float minDuration = 1.0f;
	public float maxDuration = 3.0f;

	public bool autoNext = true;
	public bool useStepByStep = false;
 	public KeyCode[] closeKeys = new KeyCode[0];

	public GameObject[] attachObjects;

	protected float m_time = 0;

	protected bool m_die = false;
	protected bool m_next = false;

	protected MinigameTutorial m_minigameTutorial;

	protected void Awake()
	{
		Messenger.AddListener("NextStepTutorial", Next);

		for(int i = 0; i < attachObjects.Length; ++i)
			attachObjects[i].SetActive(false);
	}

	protected void OnDestroy()
	{
		Destroy();
	}

	protected void Destroy()
	{
		for(int i = 0; i < attachObjects.Length; ++i)
		{
			Destroy(attachObjects[i]);
		}

		Messenger.RemoveListener("NextStepTutorial", Next);
	}

	protected void Next()
	{
		m_next = true;
	}

	public void Start()
	{
		// This lookup has to succeed, because NextStep calls Next on the result whenever autoNext
		// is set.
		m_minigameTutorial = gameObject.GetComponentInParents<MinigameTutorial>();

		for(int i = 0; i < attachObjects.Length; ++i)
			attachObjects[i].SetActive(true);
	}

	protected void OnDisable()
	{
		if(attachObjects != null)
		{
			for(int i = 0; i < attachObjects.Length; ++i)
			{
				if(attachObjects[i] != null)
					attachObjects[i].SetActive(false);
			}
		}
	}

	public void Update()
	{
		m_time += Time.deltaTime;

		//close popup if it exceeds max duration
		if(m_time >= maxDuration || m_next || IsAnyCloseKeyDown())
		{
			m_die = true;
		}

		// In step-by-step mode only a "NextStepTutorial" message closes the popup. Otherwise m_die
		// must be set and minDuration passed. For example, with min 1 and max 3, a close key
		// pressed at 0.5 s sets m_die, which stays set, so the popup closes just after 1 s.
		if(useStepByStep)
		{
			if(m_next)
			{
				NextStep();
			}
		}
		else if( (m_time > minDuration) || m_next)
		{
			if(m_die) 
			{
				NextStep();
			}
		}
	}

	protected void NextStep()
	{
		if(autoNext)
			m_minigameTutorial.Next();

		Destroy(gameObject);

		m_next = false;
	}

	protected bool IsAnyCloseKeyDown()
	{
		for(int i = 0; i < closeKeys.Length; ++i)
		{
			if(Input.GetKey(closeKeys[i])) 
				return true;
		}

		return false;
	}
}
