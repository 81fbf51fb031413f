using UnityEngine;

public class Meter : MonoBehaviour
{
	public float speed = 1.0f;
	
	private float m_time = 0.0f;
	private float m_value = 0.0f;
	private bool m_stop = true;
	private bool m_hide = true;
	
	public float CurrentValue { get { return m_value; } }
	
	public bool Stop
	{
		get { return m_stop; }
		set { m_stop = value; }
	}
	
	public bool Hide
	{
		get { return m_hide; }
		set { m_hide = value; }
	}
	
	public void Run()
	{
		m_time = 0.0f;
		m_value = 0.0f;
		m_stop = false;
		m_hide = false;
	}
	
	private void Update()
	{
		if ( !m_stop )
		{
			m_time += Time.deltaTime * speed;
			m_value = Mathf.PingPong( m_time, 1.0f );
		}
	}
}
