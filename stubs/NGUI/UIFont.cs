// Replacement of NGUI's UIFont (outside code, not served by any registry): called members only; a blank placeholder.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] UIFont mReplacement;

	public UIFont replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }
}
