/*
 * Tags a GameObject with the TrainType value it represents.
 */
using UnityEngine;

public class TrainsTemplate : MonoBehaviour {
	public TrainType type;
}
