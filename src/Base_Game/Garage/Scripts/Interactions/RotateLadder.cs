/*
 * Picks which way a ladder swings from the side a point lies on relative to the parent's right
 * axis, and only while CurrentAngle equals minAngle.
 */
using UnityEngine;

public class RotateLadder : MonoBehaviour 
{
    private EaseBetweenAngle ease;

    void Awake()
    {
        ease = GetComponent<EaseBetweenAngle>();        
    }

    public void Direction(Vector3 vec)
    {
		Vector3 dir = vec - transform.position;
		dir.Normalize();
		// A negative dot product means the point lies against the parent's right direction, which
		// sets inverseAngle.
		float side = Vector3.Dot(transform.parent.transform.right, dir);
	
		if(ease.CurrentAngle == ease.minAngle)
		{			
			if (side < 0) ease.inverseAngle = true;
			else ease.inverseAngle = false;
		}
	}

}
