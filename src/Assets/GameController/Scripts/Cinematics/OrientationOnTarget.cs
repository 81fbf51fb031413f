using UnityEngine;

/// <summary>
/// Written from its caller (CoastGuardIntro, which holds it during the intro): turns its object about the up axis to
/// face its target.
/// </summary>
public class OrientationOnTarget : MonoBehaviour
{
	public Transform target;

	public float smooth = 2f;

	void Update()
	{
		if(target == null)
			return;

		Vector3 look = target.position - transform.position;
		look.y = 0;
		if(look != Vector3.zero)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(look), smooth * Time.deltaTime);
		}
	}
}
