// Replacement of NGUI's RealTime (outside code, not served by any registry): called members only; follows Time's unscaled values.
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
