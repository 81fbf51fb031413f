/*
 * Runs a boat-and-cage diver pickup loop driven by the cage field, which starts at CageState.Up as
 * the enum default. In Up the boat patrols between two x limits until Space is pressed. The cage
 * then descends, the nearest remaining diver walks to it, and both rise before the diver is
 * destroyed and patrol resumes. cageSpeed flips sign at each phase change, so its sign always
 * matches the cage's direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeepSeaMicroBoat : MonoBehaviour 
{
	DeepSeaMicroInput m_inputs;
	public float boatSpeed = 0.05f;
	public float cageSpeed = 0.05f;
	private float m_currentValue;
	
	public GameObject cageObject;
	
	public List<GameObject> divers;
	public int diverAmount = 3;
	public float diverSpeed = 0.001f;
	private int diverMult = 1;
	
	public GameObject shark;
	
	private CageState cage;
	private bool cageOccupation = false;
	private GameObject diverCurrent;
	private bool sharkPresent = false;
	
	
	public enum CageState
	{
		Up,
		Down,
		Moving
	}
	
	// Use this for initialization
	void Awake () 
	{
		m_inputs = (Object.FindObjectOfType(typeof(DeepSeaMicroInput)) as DeepSeaMicroInput);
		
		if(m_inputs == null)
		{
			Debug.LogError("Can't find the 'DeepSeaMicroInput' script in the scene !");
		}
	
		m_currentValue = boatSpeed;
		
		divers.Shuffle();
		
		// Destroys and removes entries from the end until only diverAmount remain; with
		// diverAmount or fewer entries nothing is removed.
		for (int d = divers.Count; d > diverAmount; d--)
		{
			Destroy(divers[d-1]);
			divers.RemoveAt(d-1);
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(cage == CageState.Up)
		{
			if(m_inputs.PressKey(KeyCode.Space) && divers.Count > 0)
			{
				cage = CageState.Moving;
				m_currentValue = 0f;
				cageSpeed *= -1f;
				print("CageMoving");
			}
			
			transform.Translate(m_currentValue * Time.deltaTime, 0, 0);
		
			// Checking the sign of m_currentValue makes the reversal fire once per crossing rather
			// than on every frame while the boat is still past the limit.
			if((transform.position.x < -3.65 && m_currentValue < 0f) || (transform.position.x > 8.35 && m_currentValue > 0f))
			{
				boatSpeed *= -1f;
				m_currentValue = boatSpeed;
			}
		} 
		else if (cage == CageState.Moving)
		{
			cageObject.transform.Translate(0,cageSpeed,0);
			
			if(cageObject.transform.localPosition.y < -4.9)
			{
				cage = CageState.Down;
				cageSpeed *= -1f;
				diverCurrent = GetClosestDiver(cageObject.transform.position.x);
			}
		} 
		else if (cageOccupation == false && cage == CageState.Down)
		{	
			if(Mathf.Abs(diverCurrent.transform.position.x - cageObject.transform.position.x) <= 0.01)
			{
				cageOccupation = true;
			}
			else
			{
				diverCurrent.transform.Translate(diverSpeed * diverMult * Time.deltaTime,0,0);
			}
		}
		else if (cageOccupation == true && cage == CageState.Down)
		{
			cageObject.transform.Translate(0,cageSpeed,0);
			diverCurrent.transform.Translate(0,cageSpeed,0);
			
			if(cageObject.transform.localPosition.y >= -1.3)
			{
				cage = CageState.Up;
				m_currentValue = boatSpeed;
				Destroy(diverCurrent);
				cageOccupation = false;
			}
		}
	}
	
	GameObject GetClosestDiver(float cagePos)
	{
		// Needs a non-empty list, which holds because Update only starts a descent when
		// divers.Count > 0. On ties the earlier index wins, because the comparison is strict.
		GameObject closest_divers = divers[0];
		int d = 0;
		for (int i = 1; i < divers.Count; i++)
		{
			if( Mathf.Abs(divers[i].transform.position.x - cagePos) < Mathf.Abs(closest_divers.transform.position.x - cagePos))
			{
				closest_divers = divers[i];
				d = i;
			}
		}
		
		if(closest_divers.transform.position.x > cagePos)
		{
			diverMult = -1;
		}
		else
		{
			diverMult = 1;
		}
	
		
		// Removing the pick stops it being chosen again on a later dive.
		divers.RemoveAt(d);
		return closest_divers;
	}
	
	public void SetShark()
	{
		sharkPresent = true; 
	}
}
