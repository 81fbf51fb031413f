using UnityEngine;

/// <summary>
/// An arrow on the HUD that points from the player toward a target off the screen (IndicatorController shows it while the target is out of view).
/// </summary>
public class OffScreenIndicator : MonoBehaviour
{
	public Transform player;
	public Transform target;

	void Update()
	{
		Vector3 direction = target.position - player.position;
		float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
		transform.localRotation = Quaternion.Euler(0, 0, -angle);
	}
}
