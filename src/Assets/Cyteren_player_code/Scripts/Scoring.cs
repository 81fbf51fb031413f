/*
 * Keeps a running total score and a subtotal for each score type. Values come either as ScoreEvent
 * messages through OnScoreEvent or from direct AddScore calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreEvent
{
	public string type;
	public int value;
	
	public ScoreEvent(string type,int value)
	{
		this.type = type;
		this.value = value;
	}
}

public class Scoring : MonoBehaviour
{
	int m_score = 0;
	Dictionary<string,int> m_breakdown = new Dictionary<string,int>();
	
	public int score
	{
		get{return m_score;}
	}
	
	void OnScoreEvent(ScoreEvent scoreEvent)
	{
		AddScore(scoreEvent.type,scoreEvent.value);
	}
	
	public void AddScore(string type,int value)
	{
		// The first value of a type creates its entry; "Catch" 750 twice gives a subtotal of 1500
		// and adds 1500 to the total, and negative values subtract.
		if(m_breakdown.ContainsKey(type))
			m_breakdown[type] += value;
		else
			m_breakdown.Add(type,value);
		
		m_score += value;
	}
}
