// Replacement of Unity 4 Standard Assets' NoiseEffect (Image Effects, Pro only): plain; it draws nothing.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class NoiseEffect : MonoBehaviour
{
}
