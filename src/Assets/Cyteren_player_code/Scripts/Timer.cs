/*
 * Counts down from a length using Time.time, updating lazily: each IsDone call subtracts the time
 * passed since the last check. Reset must run before the first check, because m_LastTime starts at
 * 0 and the first IsDone would otherwise subtract the whole Time.time.
 */
using UnityEngine;

public class Timer
{
	private float m_Time;
	private float m_Length;
	private float m_LastTime;
	private bool m_Paused = false;
	
	public Timer( float length )
	{
		m_Length = length;
	}

	public float time {
		get {
			return m_Time;
		}
		set {
			m_Time = value;
		}
	}

	public float length {
		get {
			return m_Length;
		}
		set {
			m_Length = value;
		}
	}

    // returns the amout of progress where if Time was equal to 0 the progress would be 1
	public float progress {
		get {
			// With length 10 and 2.5 left, progress is 0.75; a length of 0 makes this a division
			// by zero.
			return 1f - (m_Time / m_Length);
		}
	}

    public void Pause()
    {
		
		float deltaTime = Time.time - m_LastTime;
		// Counts the time since the last check before freezing, so that stretch is not lost.
		m_Time -= deltaTime;

		m_Paused = true;
	}
	
	public void Resume()
	{
		m_LastTime = Time.time;
		m_Paused = false;
	}

	public void Reset()
	{
		Reset(m_Length);
	}
	
	public void Reset( float l )
	{
		m_LastTime = Time.time;
		
		m_Time = l;
	}
	
	public void Complete()
	{
		m_Time = 0;
	}

	public bool IsDone()
	{
		// While paused, no time is subtracted and the stored value is only compared.
		if(m_Paused)
			return m_Time <= 0;
		
        float deltaTime = Time.time - m_LastTime;

        m_Time -= deltaTime;

        m_LastTime = Time.time;

        if ( m_Time <= 0 )
        {
            // Clamped so time never goes below zero after finishing.
            m_Time = 0;
            return true;
        }

		return false;
	}
}
