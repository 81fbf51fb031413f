// Replacement of Unity 4 Standard Assets' MotionBlur (Image Effects, Pro only): plain; it draws nothing.
using UnityEngine;

public class MotionBlur : ImageEffectBase
{
}
