/*
 * Records a building model's type, category and whether it was purchased.
 */
using UnityEngine;

public class BuildingTag : MonoBehaviour
{
	public BuildingType type;
	public BuildingCategory category;
	
	private bool m_purchased = false;
	public bool purchased
	{
		get { return m_purchased; }
		set { m_purchased = value; }
	}
}
