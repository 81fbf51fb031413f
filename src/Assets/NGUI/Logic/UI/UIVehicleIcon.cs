/*
 * Holds an icon's lock sprite, progress widget and model anchor. SetProgress writes
 * "current/total[partN]" with N = category - 1: 3, 10 and category 2 give "3/10[part1]".
 */
using UnityEngine;

public class UIVehicleIcon : MonoBehaviour
{
    public UISprite lockedIcon;
    public GameObject UIProgress;
    public GameObject position;

    public void SetProgress(int current, int total, VehicleType category)
    {
        UIProgress.GetComponentInChildren<UILabel>().text = current + "/" + total + "[part" + ((int)category-1) + "]";
    }
}
