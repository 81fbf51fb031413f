using UnityEngine;
using System.Collections;
using Lorrorio.Core;

/// <summary>
/// Flash panel.
/// </summary>
public class FlashPanel : MonoBehaviour 
{
	/// <summary>
	/// Ease type.
	/// </summary>
	public Interpolate.EaseType easeType;
	
	/// <summary>
	/// Ease.
	/// </summary>
	public Interpolate.Function ease;
	
	/// <summary>
	/// Time.
	/// </summary>
	float time = 0f;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		ease = Interpolate.Ease(easeType);
	}
	
	/// <summary>
	/// Moves the panel.
	/// </summary>
	/// <param name='from'>
	/// From.
	/// </param>
	/// <param name='to'>
	/// To.
	/// </param>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	public void MovePanel(Vector3 from, Vector3 to, float duration)
	{
		StartCoroutine(Move(from, to, duration));
	}
	
	/// <summary>
	/// Move the specified from, to and duration.
	/// </summary>
	/// <param name='from'>
	/// From.
	/// </param>
	/// <param name='to'>
	/// To.
	/// </param>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	private IEnumerator Move(Vector3 from, Vector3 to, float duration)
	{		
		time = 0f;
		
		while(time < duration)
		{
			time += Time.deltaTime;
			// The final step can push time past duration. Lerp clamps t to 1, so the panel never
			// overshoots.
			transform.localPosition = Vector3.Lerp(from, to, time/duration);
			
			yield return 0;
		}
		
		// Snaps to the exact end. A duration of zero or less skips the loop and jumps straight
		// here.
		transform.localPosition = to;
	}
}
