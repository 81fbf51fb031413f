/*
 * Keeps a random subset of the scene's demolition points and tracks which one is current, chosen
 * by pointer hover or arrow keys. Awake shuffles all points, keeps numDemoltionPoint of them and
 * destroys the rest. Start sorts the kept points and groups equal-height points into rows in
 * m_order. While tracking is on, Update marks the current point active and the others inactive.
 * Pop removes a chosen point from both the flat list and its row.
 */
using UnityEngine;
using System.Collections.Generic;

public class Demolition : MonoBehaviour 
{
    #region Members
    DemolitionPoint m_currentPoint;
    DemolitionPoint m_lastPoint;
    DemolitionInputs m_inputs;
    List<DemolitionPoint> m_points = new List<DemolitionPoint>();
    List<List<DemolitionPoint>> m_order = new List<List<DemolitionPoint>>();
    public int numDemoltionPoint = 3;
    /// <summary>
    /// It starts true, so Update does nothing until StopTracking is set false.
    /// </summary>
    bool m_stop = true;
    Vector3 m_position = Vector3.zero;
    /// <summary>
    /// x is the column within a row and y the row index into m_order; both are floats cast to int
    /// on use.
    /// </summary>
    Vector2 m_index = Vector2.zero;
	bool m_pointClicked ;
    #endregion
    #region Gettore Settore
    public DemolitionPoint CurrentPoint
    {
        get {return m_currentPoint;}
    }
    public int DemolitionPointLeft
    {
        get{return m_points.Count;}
    }
    public bool StopTracking
    {
        get{return m_stop;}
        set{m_stop = value;}
    }
    #endregion
    #region MonoBehaviour Method
    void Awake()
    {
        Hide (true);
        m_inputs = FindObjectOfType(typeof(DemolitionInputs)) as DemolitionInputs;
        
        DemolitionPoint[] allPoint = FindObjectsOfType(typeof(DemolitionPoint)) as DemolitionPoint[];
        allPoint.Shuffle();
        for(int i = 0; i < allPoint.Length; i++)
        {
            if(i < numDemoltionPoint)
            {
                Push (allPoint[i]);
            }
            else
            {
                Destroy (allPoint[i].gameObject);
            }       
        }
    }
    void Start ()
    {
        ArrayForKeyboardSelection ();
    }
    void Update ()
    {
        if(!m_stop)
        {
            // While any UI object is hovered, the current point stays as last set, for example by
            // SetActivePointHover.
            if(UICamera.hoveredObject == null)
            {
                m_currentPoint = FindTarget ();
            }
            for(int i = 0; i < m_points.Count; ++i)
            {
                if(m_currentPoint == m_points [i])
                {
                    m_points[i].SetActiveState ();
                }
                else
                {
                    m_points[i].SetInactiveState ();
                }   
            }
        }
    }
    #endregion
    #region Class Method 
    public void Push (DemolitionPoint point)
    {
        if(m_points.Contains (point))
        {
            return;
        }
        m_points.Add (point);
    }
    public void SetActivePointPress ()
    {
        m_currentPoint = UICamera.hoveredObject.GetComponent<DemolitionPoint>();
    }
    public void SetActivePointHover()
    {
        m_currentPoint = UICamera.hoveredObject.GetComponent<DemolitionPoint> ();
        // This syncs the keyboard index to the hovered point so arrow keys continue from it; a
        // point not found in m_order maps to (0,0).
        m_index = GetCoordonnates (m_currentPoint);
    }
    public void OnClickPoint ()
    {
        m_pointClicked = true;
    }
    public bool Selected
    { 
        // It is true on a Space press or after OnClickPoint, and the click flag stays set until
        // Pop removes a tracked point.
        get {return (m_inputs.GetKeyDown (KeyCode.Space) || m_pointClicked );}
    }
    public void Pop (DemolitionPoint point)
    {
        if(m_points.Contains (point))
        {
			m_pointClicked = false;
            m_points.Remove (point);
			m_currentPoint = null;
        }
        // The row comes from m_index, so the point leaves m_order only if it sits in the current
        // row. Emptying that row deletes it and moves y to the last remaining row.
        if(m_order[(int)m_index.y].Contains (point))
        {
            m_order[(int)m_index.y].Remove (point);
            if(m_order[(int)m_index.y].Count == 0)
            {
                m_order.RemoveAt ((int)m_index.y);
                m_index.y = m_order.Count - 1;
            }
        }
    }
    public void Hide (bool e = true)
    {
        for(int i = 0; i < m_points.Count; ++i)
        {
            m_points[i].Hide (e);
        }
    }
    private void ArrayForKeyboardSelection ()
    {
        for(int i = 0; i < m_points.Count; ++i)
        {
            for(int j = i + 1; j < m_points.Count; ++j)
            {
                // The swaps bring lower y, and at equal y lower x, toward the front. After a swap
                // i resets to 0 while j keeps advancing, so later points are compared against the
                // new first element.
                if( m_points[i].transform.position.y > m_points[j].transform.position.y 
                || (m_points[i].transform.position.x > m_points[j].transform.position.x
                && m_points[i].transform.position.y == m_points[j].transform.position.y)
                )
                {
                    DemolitionPoint point = m_points[i];
                    m_points[i] = m_points[j];
                    m_points[j] = point;
                    i = 0;
                    continue;
                }
            }   
        }
        // A row ends at the first later point that is higher. i then jumps to j-1, so the outer
        // ++i starts the next row there. For y values 0, 0, 2 this gives rows [p0, p1] and [p2].
        for(int i = 0; i < m_points.Count; ++i)
        {
            List<DemolitionPoint> list = new List<DemolitionPoint>();
            list.Add (m_points[i]);
            for(int j = i + 1; j < m_points.Count; ++j)
            {
                if(m_points[i].transform.position.y < m_points[j].transform.position.y)
                {
                    i = j - 1;
                    break;
                }
                list.Add (m_points[j]);
                if(m_points.Count - 1 == j) {i = j;}
            }
            if(list.Count > 0)
            {
                m_order.Add (list);
            }
        }
    }
    private Vector2 GetCoordonnates (DemolitionPoint point)
    {
        for(int i = 0; i < m_order.Count; ++i)
        {
            for(int j = 0; j < m_order[i].Count; ++j)
            {
                if(m_order[i][j] == point)
                {
                    return new Vector2 (j, i);
                }
            }
        }
        return Vector2.zero;
    }
    private DemolitionPoint FindTarget ()
    {
        if(m_order.Count > 0)
        {
            if(m_inputs.GetKeyDown (KeyCode.LeftArrow))
            {
                // Left and right move within the current row and stop at its ends. Up raises and
                // Down lowers the row index, with x clamped to the new row's length.
                m_index.x = Mathf.Clamp (((int)m_index.x) - 1, 0, m_order[(int)m_index.y].Count - 1);
            }
            else
            if(m_inputs.GetKeyDown (KeyCode.RightArrow))
            {
                m_index.x = Mathf.Clamp (((int)m_index.x) + 1, 0, m_order[(int)m_index.y].Count - 1);   
            }
            else
            if(m_inputs.GetKeyDown (KeyCode.UpArrow))
            {
                ++m_index.y;
                m_index.y = Mathf.Clamp (m_index.y, 0, m_order.Count - 1);
                m_index.x = Mathf.Clamp (m_index.x, 0, m_order[(int)m_index.y].Count - 1);
            }
            else
            if(m_inputs.GetKeyDown (KeyCode.DownArrow))
            {
                --m_index.y;
                m_index.y = Mathf.Clamp (m_index.y, 0, m_order.Count - 1); 
                m_index.x = Mathf.Clamp (m_index.x, 0, m_order[(int)m_index.y].Count - 1);
            } 
            // Both indices are clamped again every frame because Pop can shrink a row or remove
            // rows between key presses.
            m_index.y = Mathf.Clamp (m_index.y, 0, m_order.Count - 1);
            m_index.x = Mathf.Clamp (m_index.x, 0, m_order[(int)m_index.y].Count - 1); 
            return m_order[(int)m_index.y][(int)m_index.x];
        }
        return null;
    }
    #endregion
}
