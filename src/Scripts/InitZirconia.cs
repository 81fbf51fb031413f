/*
 * An empty component that adds nothing to its MonoBehaviour base.
 */
using UnityEngine;

public class InitZirconia : MonoBehaviour {
}
