/*
 * An empty component with no fields or behaviour.
 */
using UnityEngine;

public class PreLoaderMobile_GooglePlay : MonoBehaviour {
	
}
