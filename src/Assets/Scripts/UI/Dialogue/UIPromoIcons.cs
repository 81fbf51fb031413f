/*
 * On Awake, creates one icon from the prefab for each promo in PromoController that is not of type
 * Hide. Each icon is set up through UIPromoElement.SetPromoType, put under the first child UIGrid
 * if there is one, and the grid is laid out again after each icon is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPromoIcons : MonoBehaviour
{
    public GameObject prefab;
    private UIGrid m_grid;

    private void Awake() {
        m_grid = GetComponentInChildren<UIGrid>();
        CreatePromoIcons();
    }

    private void CreatePromoIcons()
    {
        int i = 0;

        foreach (KeyValuePair<string, PromoData> pair in PromoController.Instance._promos)
        {
            if (pair.Value.type == PromoType.Hide)
            {
                continue;
            }
            GameObject icon = Instantiate(prefab) as GameObject;
            // The index is zero-padded and counts only the promos that are shown, so the eighth
            // shown promo "ABC" is named "007) Promo (ABC)" and names sort in creation order up to
            // 999.
            icon.name = "" + string.Format("{0:000}", i) + ") Promo (" + pair.Key + ")";
            UIPromoElement script = icon.GetComponent<UIPromoElement>();
            script.SetPromoType(pair);

            if ((bool)m_grid) {
                icon.transform.parent = m_grid.transform;
            }
            // The transform is reset after reparenting so the icon sits at the grid's origin at
            // unit scale before Reposition places it.
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one; 

            // Remove unnecessary components.
            Destroy(icon.GetComponent<UIPanel>());

            if ((bool)m_grid) {
                m_grid.Reposition();
            }

            i++;
        }
    }
}
