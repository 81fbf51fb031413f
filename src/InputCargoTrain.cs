/*
 * Turns mouse clicks into cargo lot selection. Once the Play message enables input, each press or
 * release casts a ray from the main camera against the layer mask. A newly hit CargoLot is
 * broadcast as Selected; anything else broadcasts ResetSelection. A selection clears itself after
 * delayBeforeCancel seconds. Resets are suppressed while a TrainTutorial exists and is not
 * Complete.
 */
using UnityEngine;
using System.Collections;

public class InputCargoTrain : MonoBehaviour
{
	public LayerMask layer;

	// PRIVATE								
	private bool m_inputEnabled;
	private TrainTutorial tuto;

	// PUBLIC	
	public float delayBeforeCancel = 3.0f;

	// PRIVATE MEMBERS
	private CargoLot m_lot = null;

	void Awake()
	{
		Messenger.AddListener("Play", OnInputEnable);
		
		tuto = FindObjectOfType(typeof(TrainTutorial)) as TrainTutorial;
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("Play", OnInputEnable);
	}

	void OnInputEnable()
	{
		m_inputEnabled	= true;
	}

	IEnumerator DelayBeforeCancel()
	{
		yield return new WaitForSeconds(delayBeforeCancel);

		// Clears the selection only when there is no tutorial or it is complete, the same gate
		// Update uses for resets.
		if (tuto == null || tuto.Stage == TrainTutorial.TrainTutorialstage.Complete)
		{
			m_lot = null;
			Messenger<bool>.Broadcast("ResetSelection", true, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	bool InputConditions()
	{
		// Both press and release count, so one click can run the selection logic twice. On the
		// second pass the hit lot equals m_lot, so nothing is broadcast.
		return (Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0));
	}
	
	Vector3 InputPosition()
	{
		return Input.mousePosition;
	}

	void Update()
	{
		if (m_inputEnabled && InputConditions())
		{
			StopCoroutine("DelayBeforeCancel");

			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(InputPosition());
			
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer.value))
			{
				CargoLot lot = hit.transform.gameObject.GetComponent<CargoLot>();
				
				if (lot != null)
				{
					// Clicking the current lot again is ignored, so Selected and the cursor sound
					// fire once per new lot.
					if (lot != m_lot)
					{
						m_lot = lot;
						Messenger<CargoLot>.Broadcast("Selected", lot, MessengerMode.DONT_REQUIRE_LISTENER);

						// Sound
						Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Cursor_Selection, null, MessengerMode.DONT_REQUIRE_LISTENER);

						StartCoroutine("DelayBeforeCancel");
					}
				}
				else if(tuto == null || tuto.Stage == TrainTutorial.TrainTutorialstage.Complete)
				{
					m_lot = null;
					Messenger<bool>.Broadcast("ResetSelection", true, MessengerMode.DONT_REQUIRE_LISTENER);

					// Sound
					Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Cursor_Selection, null, MessengerMode.DONT_REQUIRE_LISTENER);
				}
			}
			else if(tuto == null || tuto.Stage == TrainTutorial.TrainTutorialstage.Complete)
			{
				m_lot = null;
				Messenger<bool>.Broadcast("ResetSelection", true, MessengerMode.DONT_REQUIRE_LISTENER);
			}	
		}
	}

	public void EnableInput(bool e)
	{
		m_inputEnabled = e;
	}


}
