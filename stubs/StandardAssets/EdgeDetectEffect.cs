// Replacement of Unity 4 Standard Assets' EdgeDetectEffect (Image Effects, Pro only): plain; it draws nothing.
using UnityEngine;

public class EdgeDetectEffect : ImageEffectBase
{
}
