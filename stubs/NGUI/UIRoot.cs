// Replacement of NGUI's UIRoot (outside code, not served by any registry): the code only finds it; it scales nothing.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
