/*
 * On click, broadcasts true on the "JumpTrigger" Messenger event.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour
{
	void OnClick()
	{
		Messenger<bool>.Broadcast("JumpTrigger", true);
	}
}
