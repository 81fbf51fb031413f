/*
 * Shows the owning neighborhood's price every frame, e.g. 12500 as "12,500$", in red when the
 * user's studs are below it and white otherwise.
 */
using UnityEngine;

public class UINeighborhoodCost : MonoBehaviour
{
    private Neighborhood m_neighborhood;
    private UILabel m_label;

    private void Start()
    {
        m_neighborhood = transform.GetComponentInParents<Neighborhood>();
        m_label = gameObject.GetComponent<UILabel>();
    }

    private void Update()
    {
        if ((null != m_neighborhood) && (null != m_label))
        {
            // The separator in "{0:#,###0}" follows the current culture; a price of 0 prints as
            // "0$".
            m_label.text = string.Format("{0:#,###0}", SingletonBehaviour<NeighborhoodController>.Instance.GetPrice(m_neighborhood.neighborhoodId)) + "$";
            m_label.color =(SingletonBehaviour<User>.Instance.GetStuds() - SingletonBehaviour<NeighborhoodController>.Instance.GetPrice(m_neighborhood.neighborhoodId)) < 0 ? Color.red : Color.white;
        }
    }
}
