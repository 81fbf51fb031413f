using UnityEngine;

// Written from its callers (DriveIntroCamera, BoostCamera, TrackRamp, PhysicsVehicleCrash, CoastGuardIntro, Derailer):
// the main camera follows its target from behind at a distance and height; during a transition it only looks at it.
public class CameraFollow : MonoBehaviour
{
	public Transform target;

	public float distance = 10.0f;

	public float height = 4.0f;

	public float followSmooth = 10.0f;

	public float lookSmooth = 10.0f;

	public bool transition;

	float m_lookSmoothFrom;

	float m_lookSmoothTo;

	float m_lookSmoothDuration;

	float m_lookSmoothTime;

	public Vector3 GetTargetPosition()
	{
		return target.position - target.forward * distance + Vector3.up * height;
	}

	public void InterpolateLookSmooth(float to, float duration)
	{
		m_lookSmoothFrom = lookSmooth;
		m_lookSmoothTo = to;
		m_lookSmoothDuration = duration;
		m_lookSmoothTime = 0;
	}

	void LateUpdate()
	{
		if(m_lookSmoothTime < m_lookSmoothDuration)
		{
			m_lookSmoothTime += Time.deltaTime;
			lookSmooth = Mathf.Lerp(m_lookSmoothFrom, m_lookSmoothTo, m_lookSmoothTime / m_lookSmoothDuration);
		}

		if(target == null)
		{
			return;
		}

		if(!transition)
		{
			transform.position = Vector3.Lerp(transform.position, GetTargetPosition(), followSmooth * Time.deltaTime);
		}

		Vector3 look = target.position - transform.position;

		if(look != Vector3.zero)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(look), lookSmooth * Time.deltaTime);
		}
	}
}
