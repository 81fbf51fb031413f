/*
 * Tags a grid item with an index, which UIGridIndexUpdater reads when the item is centred.
 */
using UnityEngine;

public class UIGridIndex : MonoBehaviour
{
    public int index;

}
