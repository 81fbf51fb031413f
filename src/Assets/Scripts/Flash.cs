using UnityEngine;
using Lorrorio.Core;

/// <summary>
/// Flash.
/// </summary>
public class Flash : MonoBehaviour 
{
	/// <summary>
	/// Up panel.
	/// </summary>
	public FlashPanel up;
	
	/// <summary>
	/// Down panel.
	/// </summary>
	public FlashPanel down;
	
	/// <summary>
	/// Close the specified duration.
	/// </summary>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	public void Close(float duration)
	{
		if (up != null && down != null)
		{
			up.MovePanel(up.transform.localPosition, up.transform.localPosition - Vector3.up * 3, duration);
			down.MovePanel(down.transform.localPosition, down.transform.localPosition + Vector3.up * 3, duration);
		}
		else
			PandoraDebug.LogWarning("Missing up and down panel in Flash.cs");
	}
	
	/// <summary>
	/// Open the specified duration.
	/// </summary>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	public void Open(float duration)
	{
		if (up != null && down != null)
		{
			up.MovePanel(up.transform.localPosition, up.transform.localPosition + Vector3.up * 3, duration);
			down.MovePanel(down.transform.localPosition, down.transform.localPosition - Vector3.up * 3, duration);
		}
		else
			PandoraDebug.LogWarning("Missing up and down panel in Flash.cs");
	}	
}
