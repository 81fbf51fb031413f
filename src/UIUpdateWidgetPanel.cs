/*
 * Sends "UpdateWidgets" to every UIPanel under target, or under this object when no target is set,
 * one frame after UpdateWidgets is called.
 */
using System.Collections;
using UnityEngine;

public class UIUpdateWidgetPanel : MonoBehaviour {
    public GameObject target;
    private UIPanel[] panels;

    public void UpdateWidgets() {
        // The panel list is gathered on the first call and reused, so panels added later are not
        // included.
        if (panels == null) {
            if (target != null) {
                panels = target.GetComponentsInChildren<UIPanel>();
            }
            else {
                panels = GetComponentsInChildren<UIPanel>();
            }
        }

        if (panels != null) {
            StartCoroutine("Widgets");
        }
    }

    IEnumerator Widgets() {
        // wait one frame
        yield return 0;

        for (int i = 0; i < panels.Length; ++i) {
            panels[i].SendMessage("UpdateWidgets", SendMessageOptions.DontRequireReceiver);
        }
    }
}
