/*
 * Shifts this mesh's UVs to pick one cell from a tiled decal sheet, always starting from the UVs
 * captured in Awake, so repeated calls do not add up.
 */
using UnityEngine;

public class DecalController : MonoBehaviour {

    public Vector2 tiling = new Vector2(0.25f, 0.25f);
    public int decalSet;
    public int colors = EnumExtensions.GetLength<DecalSet>();
    public int offset = 0;

    MeshFilter m_filter;
    Vector2[] m_base;

    void Awake()
    {
        m_filter = gameObject.GetComponent<MeshFilter>();
        m_base = m_filter.mesh.uv;
    }

    public void OffsetUV(int pos)
    {
        int newPos = pos + offset;
        Vector2[] tempUV = new Vector2[m_base.Length];
        m_base.CopyTo(tempUV, 0);
        // Cells run left to right and then upward; with tiling of 0.25 there are 4 per row, so
        // position 6 becomes column 2, row 1, an offset of (0.5, 0.25).
        Vector2 altUV = new Vector2((newPos % (int)(1 / tiling.x)) * tiling.x, (newPos / (int)(1 / tiling.x)) * tiling.y);
        for (int i = 0; i < tempUV.Length; i++)
        {
            tempUV[i] += altUV;
        }
        Mesh mesh = m_filter.mesh;
        mesh.uv = tempUV;
        m_filter.mesh = mesh;
    }
}
