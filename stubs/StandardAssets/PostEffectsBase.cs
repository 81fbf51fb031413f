// Replacement of Unity Sample Assets' PostEffectsBase (Image Effects): plain; it draws nothing.
using UnityEngine;

namespace UnitySampleAssets.ImageEffects
{
	[RequireComponent(typeof(Camera))]
	public class PostEffectsBase : MonoBehaviour
	{
	}
}
