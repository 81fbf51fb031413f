/*
 * Shakes this object's position through iTween on X and Y only. It uses the big amplitude and
 * duration when the perfect flag is set and the small ones otherwise.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

    public float bigShakeValue = 3;
    public float smallShakeValue = 1;
    
    public float bigShakeTime = 0.5f;
    public float smallShakeTime = 0.3f;
    
    void Start ()
    {
    }

    public void StartShaking (bool pPerfect)
    {
        if (pPerfect)
        {
            iTween.ShakePosition(gameObject, new Vector3(bigShakeValue, bigShakeValue, 0), bigShakeTime);
        }
        else
        {
            iTween.ShakePosition(gameObject, new Vector3(smallShakeValue, smallShakeValue, 0), smallShakeTime);
        }
    }
}
