/*
 * Component exposing a single UISprite field, categoryIcon.
 */
using UnityEngine;

public class UICategoryIcon : MonoBehaviour 
{
    public UISprite categoryIcon;
}
