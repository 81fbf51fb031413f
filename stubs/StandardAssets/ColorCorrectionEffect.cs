// Replacement of Unity 4 Standard Assets' ColorCorrectionEffect (Image Effects, Pro only): plain; it draws nothing.
using UnityEngine;

public class ColorCorrectionEffect : ImageEffectBase
{
}
