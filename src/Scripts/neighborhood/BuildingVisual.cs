/*
 * Holds two material slots set in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class BuildingVisual : MonoBehaviour
{	
	public Material unlockedStuds = null;
	public Material lockedStuds = null;
}
