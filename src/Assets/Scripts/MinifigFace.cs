/*
 * Shifts a face mesh's texture coordinates so it shows one cell of an 8 by 8 expression atlas,
 * chosen by the expression field. Start caches the mesh's original UVs once as a template.
 * SetExpression then looks up the expression's grid cell in the static table and passes it to
 * SetUV, which rebuilds every UV as the template plus the cell scaled by one eighth, with the
 * vertical axis flipped. Because each update starts from the template, offsets never pile up. The
 * template is only there after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Needs a MeshFilter on the same GameObject. Without one, GetComponent returns null and the first
/// access to m_filter.mesh in Start throws.
/// </summary>
public class MinifigFace : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector and read once in Start. After that it records the last expression
	/// passed to SetExpression. Writing this field directly does not re-apply the UVs, because only
	/// SetExpression touches the mesh.
	/// </summary>
	public MinifigFacialExpression expression;
	private MeshFilter m_filter;
	private Mesh m_mesh;
	/// <summary>
	/// Unshifted UVs copied from the mesh in Start. Every later UV array is built from this, never
	/// from the mesh's current UVs. It stays null until Start runs.
	/// </summary>
	private Vector2[] m_template;

	/// <summary>
	/// One atlas cell spans an eighth of the texture on each axis. The y term is negative because
	/// UV v grows upward, so a higher row index moves the lookup down the texture. For example,
	/// cell (2, 5) scales to (0.25, -0.625).
	/// </summary>
	private Vector2 m_ratio = new Vector2(1.0f / 8.0f, -1.0f / 8.0f);

	/// <summary>
	/// Maps each expression to its (column, row) cell in the atlas. Cells repeat across entries:
	/// Police_Smirk and FireFighterChief_Happy are both (0, 0), and Farmer_Smirk, Pilot_Smirk and
	/// CraneDriver_Happy are all (7, 4). The offset alone therefore does not identify an
	/// expression, and which image appears depends on the texture on the renderer's material. The
	/// keys must all differ, or the collection initializer throws while the class is being
	/// initialized. Any expression absent from the table makes SetExpression throw
	/// KeyNotFoundException.
	/// </summary>
	private static Dictionary<MinifigFacialExpression, Vector2> s_map =
		new Dictionary<MinifigFacialExpression, Vector2>()
	{
		{ MinifigFacialExpression.FireFighterChief_Happy,             new Vector2(0, 0) },
		{ MinifigFacialExpression.FireFighterChief_Neutral,           new Vector2(1, 0) },
		{ MinifigFacialExpression.FireFighterChief_Blink,             new Vector2(2, 0) },
		
		{ MinifigFacialExpression.CoastGuardCapt_Neutral,             new Vector2(3, 0) },
		{ MinifigFacialExpression.CoastGuardCapt_Suprised,            new Vector2(4, 0) },
		{ MinifigFacialExpression.CoastGuardCapt_Blink,               new Vector2(5, 0) },
		
		{ MinifigFacialExpression.CoastGuardGreenBoatDriver_Neutral,  new Vector2(0, 1) },
		{ MinifigFacialExpression.CoastGuardGreenBoatDriver_Panic,    new Vector2(1, 1) },
		{ MinifigFacialExpression.CoastGuardGreenBoatDriver_Blink,    new Vector2(2, 1) },
		
		{ MinifigFacialExpression.TruckDriver_Neutral,                new Vector2(3, 1) },
		{ MinifigFacialExpression.TruckDriver_Panic,                  new Vector2(4, 1) },
		{ MinifigFacialExpression.TruckDriver_Blink,                  new Vector2(5, 1) },
		
		{ MinifigFacialExpression.Pilot_Happy,                        new Vector2(0, 2) },
		{ MinifigFacialExpression.Pilot_Suprised,                     new Vector2(1, 2) },
		{ MinifigFacialExpression.Pilot_Panic,                        new Vector2(2, 2) },
		{ MinifigFacialExpression.Pilot_Relived,                      new Vector2(3, 2) },
		{ MinifigFacialExpression.Pilot_Blink,                        new Vector2(4, 2) },
		{ MinifigFacialExpression.Pilot_Smile,                        new Vector2(5, 2) },
		
		{ MinifigFacialExpression.FlightOperator_Neutral,             new Vector2(0, 3) },
		{ MinifigFacialExpression.FlightOperator_Suprised,            new Vector2(1, 3) },
		{ MinifigFacialExpression.FlightOperator_Panic,               new Vector2(2, 3) },
		{ MinifigFacialExpression.FlightOperator_Frustrated,          new Vector2(3, 3) },
		{ MinifigFacialExpression.FlightOperator_Blink,               new Vector2(4, 3) },
		{ MinifigFacialExpression.FlightOperator_Smile,               new Vector2(5, 3) },
		{ MinifigFacialExpression.FlightOperator_Happy,               new Vector2(6, 3) },
		
		{ MinifigFacialExpression.RobberScar_Smile,                   new Vector2(0, 4) },
		{ MinifigFacialExpression.RobberScar_Suprised,                new Vector2(1, 4) },
		{ MinifigFacialExpression.RobberScar_Blink,                   new Vector2(2, 4) },
		
		{ MinifigFacialExpression.ForkliftDriver_Neutral,             new Vector2(3, 4) },
		{ MinifigFacialExpression.ForkliftDriver_Incredulous,         new Vector2(4, 4) },
		{ MinifigFacialExpression.ForkliftDriver_Happy,               new Vector2(5, 4) },
		{ MinifigFacialExpression.ForkliftDriver_Blink,               new Vector2(6, 4) },
		
		{ MinifigFacialExpression.Farmer_Smile,                       new Vector2(6, 7) },
		{ MinifigFacialExpression.Farmer_Clueless,                    new Vector2(7, 7) },
		{ MinifigFacialExpression.Farmer_Smirk,                       new Vector2(7, 4) },
		{ MinifigFacialExpression.Farmer_Happy,                       new Vector2(7, 5) },
		
		{ MinifigFacialExpression.RobberMask_Smile,                   new Vector2(0, 5) },
		{ MinifigFacialExpression.RobberMask_Discouraged,             new Vector2(1, 5) },
		{ MinifigFacialExpression.RobberMask_Suprised,                new Vector2(2, 5) },
		{ MinifigFacialExpression.RobberMask_Mad,                     new Vector2(3, 5) },
		{ MinifigFacialExpression.RobberMask_Scared,                  new Vector2(4, 5) },
		{ MinifigFacialExpression.RobberMask_Dizzy,                   new Vector2(5, 5) },
		{ MinifigFacialExpression.RobberMask_Blink,                   new Vector2(6, 5) },
		
		{ MinifigFacialExpression.TowTruckDriver_Smile,               new Vector2(0, 6) },
		{ MinifigFacialExpression.TowTruckDriver_Wondering,           new Vector2(1, 6) },
		{ MinifigFacialExpression.TowTruckDriver_Suprised,            new Vector2(2, 6) },
		{ MinifigFacialExpression.TowTruckDriver_Panic,               new Vector2(3, 6) },
		{ MinifigFacialExpression.TowTruckDriver_Blink,               new Vector2(4, 6) },
		{ MinifigFacialExpression.TowTruckDriver_Happy,               new Vector2(7, 6) },
		
		{ MinifigFacialExpression.JetSkiEnthusiast_Neutral,           new Vector2(5, 6) },
		{ MinifigFacialExpression.JetSkiEnthusiast_Panic,             new Vector2(6, 6) },
		
		{ MinifigFacialExpression.RaceCarDriver_Neutral,              new Vector2(0, 7) },
		{ MinifigFacialExpression.RaceCarDriver_Smile,                new Vector2(1, 7) },
		{ MinifigFacialExpression.RaceCarDriver_Blink,                new Vector2(2, 7) },
		
		{ MinifigFacialExpression.AirportWorker_Happy,                new Vector2(3, 7) },
		{ MinifigFacialExpression.AirportWorker_Neutral,              new Vector2(4, 7) },
		{ MinifigFacialExpression.AirportWorker_Blink,                new Vector2(5, 7) },
		
		{ MinifigFacialExpression.ArcticScientist_Happy,              new Vector2(7, 1) },
		{ MinifigFacialExpression.ArcticScientist_Neutral,            new Vector2(7, 0) },
		
		{ MinifigFacialExpression.ArcticGreenGlasses_Happy,           new Vector2(6, 2) },
		{ MinifigFacialExpression.ArcticGreenGlasses_Neutral,         new Vector2(6, 1) },
		{ MinifigFacialExpression.ArcticGreenGlasses_Panic,           new Vector2(6, 0) },
		
		{ MinifigFacialExpression.Pilot_Smirk,                        new Vector2(7, 4) },
		{ MinifigFacialExpression.Pilot_Angry,                        new Vector2(7, 3) },
		
        { MinifigFacialExpression.Police_Smirk,                       new Vector2(0, 0) },
        { MinifigFacialExpression.Police_Grin,                        new Vector2(1, 0) },
        { MinifigFacialExpression.Police_Gasp,                        new Vector2(2, 0) },
        { MinifigFacialExpression.Police_Blink,                       new Vector2(3, 0) },

        { MinifigFacialExpression.SwampCrookFemale_Smirk,             new Vector2(0, 1) },
        { MinifigFacialExpression.SwampCrookFemale_Blink,             new Vector2(1, 1) },
        { MinifigFacialExpression.SwampCrookFemale_Disgusted,         new Vector2(2, 1) },
        { MinifigFacialExpression.SwampCrookFemale_Gasp,              new Vector2(3, 1) },
        { MinifigFacialExpression.SwampCrookFemale_Angry,             new Vector2(4, 1) },
        { MinifigFacialExpression.SwampCrookFemale_Confused,          new Vector2(5, 1) },
        { MinifigFacialExpression.SwampCrookFemale_Wink,              new Vector2(6, 1) },

        { MinifigFacialExpression.SwampCrookBeard_Smirk,              new Vector2(0, 2) },
        { MinifigFacialExpression.SwampCrookBeard_Wink,               new Vector2(1, 2) },
        { MinifigFacialExpression.SwampCrookBeard_Surprised,          new Vector2(2, 2) },
        { MinifigFacialExpression.SwampCrookBeard_Angry,              new Vector2(3, 2) },
        { MinifigFacialExpression.SwampCrookBeard_Gasp,               new Vector2(4, 2) },
        { MinifigFacialExpression.SwampCrookBeard_Digusted,           new Vector2(5, 2) },
        { MinifigFacialExpression.SwampCrookBeard_Blink,              new Vector2(6, 2) },

        { MinifigFacialExpression.Rider_Smirk,                        new Vector2(4, 0) },
        { MinifigFacialExpression.Rider_Blink,                        new Vector2(5, 0) },
        { MinifigFacialExpression.Rider_Confused,                     new Vector2(6, 0) },
        { MinifigFacialExpression.Rider_Happy,                        new Vector2(7, 0) },

        { MinifigFacialExpression.Opponent_Smirk,                     new Vector2(0, 3) },
        { MinifigFacialExpression.Opponent_Blink,                     new Vector2(1, 3) },
        { MinifigFacialExpression.Opponent_Surprised,                 new Vector2(2, 3) },
        { MinifigFacialExpression.Opponent_Neutral,                   new Vector2(3, 3) },

        { MinifigFacialExpression.RaceCarDriver_Suprised,             new Vector2(4, 3) },
        { MinifigFacialExpression.RaceCarDriver_Neutral2,             new Vector2(5, 3) },
        { MinifigFacialExpression.RaceCarDriver_Happy,                new Vector2(6, 3) },
		
		{ MinifigFacialExpression.Foreman_Smirk,                      new Vector2(0, 4) },
        { MinifigFacialExpression.Foreman_Smile,                      new Vector2(1, 4) },
        { MinifigFacialExpression.Foreman_Neutral,                    new Vector2(2, 4) },
        { MinifigFacialExpression.Foreman_Blink,                      new Vector2(3, 4) },

        { MinifigFacialExpression.CraneDriver_Smirk,                  new Vector2(4, 4) },
        { MinifigFacialExpression.CraneDriver_Smile,                  new Vector2(5, 4) },
        { MinifigFacialExpression.CraneDriver_Blink,                  new Vector2(6, 4) },
        { MinifigFacialExpression.CraneDriver_Happy,                  new Vector2(7, 4) },

        { MinifigFacialExpression.DynamiteGuy_Smile,                  new Vector2(0, 5) },
        { MinifigFacialExpression.DynamiteGuy_Disgusted,              new Vector2(1, 5) },
        { MinifigFacialExpression.DynamiteGuy_Blink,                  new Vector2(2, 5) },
        { MinifigFacialExpression.DynamiteGuy_Gasp,                   new Vector2(3, 5) },
        { MinifigFacialExpression.DynamiteGuy_Happy,                  new Vector2(4, 5) },

        { MinifigFacialExpression.Submariner_Neutral,                 new Vector2(7, 1) },
        { MinifigFacialExpression.Submariner_Smile,                   new Vector2(7, 2) },
        { MinifigFacialExpression.Submariner_Happy,                   new Vector2(7, 3) },
        { MinifigFacialExpression.Submariner_Blink,                   new Vector2(5, 5) },

        { MinifigFacialExpression.SubmarinerFemale_Neutral,           new Vector2(6, 5) },
        { MinifigFacialExpression.SubmarinerFemale_Smile,             new Vector2(7, 5) },
        { MinifigFacialExpression.SubmarinerFemale_Happy,             new Vector2(6, 6) },
        { MinifigFacialExpression.SubmarinerFemale_Blink,             new Vector2(7, 6) },

        { MinifigFacialExpression.ShipCaptain_Confused,               new Vector2(0, 6) },
        { MinifigFacialExpression.ShipCaptain_Worry,                  new Vector2(1, 6) },
        { MinifigFacialExpression.ShipCaptain_Blink,                  new Vector2(2, 6) },
        { MinifigFacialExpression.ShipCaptain_Neutral,                new Vector2(3, 6) },
        { MinifigFacialExpression.ShipCaptain_Smile,                  new Vector2(4, 6) },
        { MinifigFacialExpression.ShipCaptain_Happy,                  new Vector2(5, 6) },

        { MinifigFacialExpression.SubmarinerFemale_Sad,               new Vector2(7, 7) },
        { MinifigFacialExpression.Submariner_Serious,                 new Vector2(6, 7) }
	};

	// Use this for initialization
	void Start ()
	{
		m_filter = gameObject.GetComponent <MeshFilter> ();
		// Reading mesh gives this renderer its own mesh instance. The UV writes below therefore
		// change only this face, not the shared mesh asset.
		m_filter.mesh.MarkDynamic (); // We will constantly re-write the UVs, so this hints to Unity that the mesh should be more tuned to frequent updates.
		// Mesh.uv returns a copy, so later assignments to the mesh leave this template untouched.
		// It must be captured before SetExpression so the template holds the unshifted
		// coordinates.
		m_template = m_filter.mesh.uv;
		// Applies the inspector-chosen expression right away, so the face is correct from the
		// first rendered frame after Start.
		SetExpression (expression);
	}

	private void SetExpression (MinifigFacialExpression expression)
	{
		// Keeps the public field in step with what the mesh actually shows.
		this.expression = expression;
		// Uses the dictionary indexer with no fallback. An unmapped expression throws here before
		// any UV is changed, so the face keeps its previous UVs.
		SetUV (s_map [expression]);
	}

	/// <summary>
	/// Convenience overload taking column and row as separate values. It forwards to the Vector2
	/// version unchanged.
	/// </summary>
	private void SetUV (float u, float v)
	{
		SetUV (new Vector2 (u, v));
	}

	/// <summary>
	/// Replaces the mesh's UVs with the template shifted by one atlas cell. The offset is in grid
	/// units, not UV units, and Vector2.Scale converts it using m_ratio.
	/// </summary>
	private void SetUV (Vector2 offset)
	{
		if (m_template != null) // Will be null in the editor.
		{

			// Built fresh on each call at the template's length. The mesh's uv array must match
			// its vertex count, and the template was read from this same mesh.
			Vector2[] mask = new Vector2[m_template.Length];
			for (int i = 0; i < m_template.Length; i++)
			{
				// Each UV is shifted by the same amount, so the face keeps its layout inside one
				// cell. For example, a template UV of (0.1, 0.9) with offset (3, 2) becomes (0.1 +
				// 0.375, 0.9 - 0.25) = (0.475, 0.65).
				mask [i] = m_template [i] + Vector2.Scale (offset, m_ratio);
			}

			// Assigning the whole array is what updates the mesh. Editing an array returned by
			// mesh.uv in place would only change a copy.
			m_filter.mesh.uv = mask;
		}
	}

}
