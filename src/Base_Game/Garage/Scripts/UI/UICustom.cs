/*
 * Tags a UI element with one of three Custom values.
 */
using UnityEngine;

public class UICustom : MonoBehaviour 
{
	public enum Custom { Custom_0, Custom_1, Custom_2 }
	public Custom type;
}
