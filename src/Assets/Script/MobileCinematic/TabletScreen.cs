/*
 * Shows one cell of a texture atlas on this object's mesh by shifting every UV from the mesh's
 * starting UVs. s_map gives each expression a cell, and m_ratio scales that cell into UV units.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabletScreen : MonoBehaviour {

	public TabletScreenExpression expression;

	MeshFilter m_filter;
	Mesh m_mesh;
	Vector2[] m_template;
	Vector2 m_ratio = new Vector2 (0.5f, -33.203125f/100.0f);

	/// <summary>
	/// For example, cell (1, 2) times m_ratio gives a UV shift of (0.5, -0.6640625).
	/// </summary>
	static Dictionary<TabletScreenExpression, Vector2> s_map = new Dictionary<TabletScreenExpression, Vector2>() {
		{ TabletScreenExpression.Map, new Vector2( 0.0f, 0.0f ) },
		{ TabletScreenExpression.Map_Transition, new Vector2( 1.0f, 0.0f ) },
		{ TabletScreenExpression.Photo_A, new Vector2( 0.0f, 1.0f ) },
		{ TabletScreenExpression.Photo_AtoB, new Vector2( 0.0f, 2.0f ) },
		{ TabletScreenExpression.Photo_B, new Vector2( 1.0f, 1.0f ) },
		{ TabletScreenExpression.MapGPS, new Vector2( 1.0f, 2.0f ) }
	};

	void Start () {
		m_filter = gameObject.GetComponent<MeshFilter>();
		m_filter.mesh.MarkDynamic();

		m_template = m_filter.mesh.uv;

		SetExpression(expression);
	}

	private void SetExpression(TabletScreenExpression expression) {
		this.expression = expression;
		// An expression missing from s_map throws KeyNotFoundException.
		SetUV(s_map[expression]);
	}

	private void SetUV(float u, float v) {
		SetUV(new Vector2(u, v));
	}

	private void SetUV(Vector2 offset) {
		// Built from m_template each time, so a new shift replaces the previous one instead of
		// adding to it.
		Vector2[] uv = new Vector2[m_template.Length];

		for (int i = 0; i < m_template.Length; i++)
			uv[i] = m_template[i] + Vector2.Scale(offset, m_ratio);

		m_filter.mesh.uv = uv;
	}

}
