/*
 * Toggles the drop-zone renderers and icon objects together. OnCompleteRescue shows them all and
 * OnCompleteSave hides them all; the rescued target argument is not read.
 */
using UnityEngine;

public class ShowDropZonesOnRescue : MonoBehaviour 
{
    public GameObject[]         icon;
    public Renderer[]           zones;

    void OnCompleteRescue (Rescuable target)
    {
        foreach (Renderer zone in zones) {
            zone.enabled = true;
        }
        foreach (GameObject obj in icon) {
            obj.SetActive(true);
        }
    }
    
    void OnCompleteSave ()
    {     
        foreach (Renderer zone in zones) {
            zone.enabled = false;
        }
        foreach (GameObject obj in icon) {
            obj.SetActive(false);
        }
    }
}
