using UnityEngine;

/// <summary>
/// Holds five part containers and, per container, an index into the controller's buildingParts.
/// </summary>
public class BuildingTemplate : MonoBehaviour 
{
	private const int NUM_PARTS = 5;
	//all part-containers oft this tmeplate
	private Transform[] m_partContainers;

	
	public BuildingCustomizationController.Template template;
	private int[] _partIndexes;
	
	public void ResetBuildingParts()
	{
		// Every container starts on the part whose index equals the template value, e.g.
		// TEMPLATE_3 fills all five with buildingParts[2].
		_partIndexes = new int[]{(int)template, (int)template, (int)template, (int)template, (int)template};
		
		for (int container = 0; container < NUM_PARTS; container++)
		{
			UpdateBuildingPart(container);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// The order here is the part index used by ChangePart and _partIndexes; children are
		// looked up by name, so a renamed container breaks the lookup.
		m_partContainers = new Transform[] {transform.Find("Part1Container"), 
			transform.Find("Part2Container"), transform.Find("Part3Container"),
			transform.Find("Part4Container"), transform.Find("Part5Container")};

		ResetBuildingParts();
	}
	
	public void CreateRandomParts()
	{
		// The integer Range excludes its maximum, so each index falls in 0..numParts-1.
		_partIndexes = new int[]{Random.Range(0, BuildingCustomizationController.Instance.numParts), 
			Random.Range(0, BuildingCustomizationController.Instance.numParts), 
			Random.Range(0, BuildingCustomizationController.Instance.numParts),
			Random.Range(0, BuildingCustomizationController.Instance.numParts),
			Random.Range(0, BuildingCustomizationController.Instance.numParts)};

		for (int container = 0; container < NUM_PARTS; container++)
		{		
			UpdateBuildingPart(container);
		}
	}

	/// <summary>
	/// A direction of 0 rebuilds the same part unchanged.
	/// </summary>
	public void ChangePart(int index, int direction)
	{
		ValidatePartIndex(index, direction);

		UpdateBuildingPart(index);
	}
	
	/// <summary>
	/// Validates the index of the current part trying to be acessed
	/// </summary>
	
	private void ValidatePartIndex(int currentPart, int direction)
	{	
		// Wraps at both ends for steps of one: with five parts, left from 0 gives 4 and right from
		// 4 gives 0.
		_partIndexes[currentPart] += direction;
		
		if(_partIndexes[currentPart] < 0)
		{
			_partIndexes[currentPart] = BuildingCustomizationController.Instance.numParts - 1;
		}
		
		if(_partIndexes[currentPart] >= BuildingCustomizationController.Instance.numParts)
		{
			_partIndexes[currentPart] = 0;
		}
	}
	
	/// <summary>
	/// Each container must already hold a child named "Part", which is swapped for a fresh copy of
	/// the chosen prefab.
	/// </summary>
	private void UpdateBuildingPart(int containerIndex)
	{
		
		
		// Find exsting parts of this type (our building container seperates all the different part types) 
		GameObject existingPart = m_partContainers[containerIndex].FindChild("Part").gameObject;
		// an destroy them...
		Destroy(existingPart);
		
		// create a new part
		GameObject newPart = Instantiate(BuildingCustomizationController.Instance.buildingParts[_partIndexes[containerIndex]]) as GameObject;
		// set the right parent so it is shown at the right place
		newPart.transform.parent = m_partContainers[containerIndex];
		// since clones alway create '(clone)' at the end of their name, we have to reset it here
		newPart.name = "Part";
		// and set the part transform to default
		newPart.transform.localPosition = new Vector3(0, 0, 0);	
	}
}
