/*
 * Raises the attached AboveWaterObject to rescueHeight, with rescueSmooth easing, while a rescue
 * is in progress. It restores the height and smoothing captured in Awake when OnCompleteRescue
 * runs.
 */
using UnityEngine;

[RequireComponent(typeof(AboveWaterObject))]
public class ChangeHeightOnRescue : MonoBehaviour
{
	public float rescueHeight = 10.0f;
	
	public float rescueSmooth = 5.0f;
	
	float m_defaultHeight;
	
	float m_defaultSmooth;
	
	AboveWaterObject m_aboveWaterObject;
	
	void Awake()
	{
		m_aboveWaterObject = GetComponent<AboveWaterObject>();
		
		// Defaults are read only once, so any change made to the AboveWaterObject later is
		// overwritten when a rescue completes.
		m_defaultHeight = m_aboveWaterObject.height;
		
		m_defaultSmooth = m_aboveWaterObject.smooth;
	}
	
	void OnBeginRescue(Rescuable target)
	{
		m_aboveWaterObject.height = rescueHeight;
		
		m_aboveWaterObject.smooth = rescueSmooth;
	}
	
	void OnCompleteRescue(Rescuable target)
	{
		m_aboveWaterObject.height = m_defaultHeight;
		
		m_aboveWaterObject.smooth = m_defaultSmooth;
	}
}
