/*
 * On a "Boost" message, shifts the camera in one of two modes and then lets it recover. Without
 * useFov, it lowers CameraFollow.followSmooth each frame down to SmoothFollowFloorValue, then
 * raises it back until it reaches 10. With useFov, it steps m_FovSmooth from 1 to 0 and then
 * m_smoothDistance from 1 to 0, and reverses them in the same order. FixedUpdate turns these
 * counters into field of view and follow distance. Every step is a fixed amount per frame, not
 * scaled by time, so the effect runs faster at higher frame rates.
 */
using UnityEngine;

public class BoostCamera : MonoBehaviour {
	
	
	private bool m_boost;
	private CameraFollow m_cam;
	private float m_baseFollowSmooth;
	
	
	public float IncreaseFollowSmoothValue;
	public float DecreaseFollowSmoothValue;
	public float SmoothFollowFloorValue;
	
	public bool useFov;
	public float fov = 60;
	public float distanceCam = 5;
	
	
	public float IncreaseFovSmoothValue;
	public float DecreaseFovSmoothValue;
	
	public float IncreaseDistSmoothValue;
	public float DecreaseDistSmoothValue;
	
	private float m_initDistanceCam;
	private float m_smoothDistance = 1;
	
	private float m_initFov = 60;
	private float m_FovSmooth = 1;
	
	void Awake () {
		
		Messenger.AddListener("Boost", OnBoost);
		m_cam = Camera.main.GetComponent<CameraFollow>();
		m_baseFollowSmooth = m_cam.followSmooth;
		m_initDistanceCam = m_cam.distance;
		// Starting values are read once, so FixedUpdate blends from the camera's settings at load
		// time.
		m_initFov = Camera.main.fieldOfView;
		
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("Boost", OnBoost);	
	}
	
	
	void OnBoost()
	{
		m_boost = true;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_boost)
		{
			if(!useFov){
				if(m_cam.followSmooth > SmoothFollowFloorValue){
					m_cam.followSmooth -= DecreaseFollowSmoothValue;
				}else{
					 // Clearing the flag switches Update to the restoring branch on the next
					 // frame.
					 m_boost = false;
				}
				
			}else{
				// The counters can overshoot: 1 stepped by 0.3 gives 0.7, 0.4, 0.1, then -0.2. The
				// Mathf.Lerp in FixedUpdate clamps 1 - (-0.2) = 1.2 to 1, so the view still stops
				// at its target.
				if(m_FovSmooth > 0){
					m_FovSmooth -= DecreaseFovSmoothValue;
					
				}else if(m_smoothDistance > 0){

					m_smoothDistance -= DecreaseDistSmoothValue;
					
				}else{
					 m_boost = false;
				}
				
			}
			
			
			
		}else{
			if(!useFov){
				if(m_cam.followSmooth < 10){
					m_cam.followSmooth += IncreaseFollowSmoothValue;
			
				}
			}else{
				// During recovery, the field of view goes back first, and the distance follows
				// only once m_FovSmooth is at or above 1.
				if(m_FovSmooth < 1){
					m_FovSmooth += IncreaseFovSmoothValue;
					
				}else if(m_smoothDistance < 1){

					m_smoothDistance += IncreaseDistSmoothValue;
					
				}else{
					 m_boost = false;
				}
				
			}
			
		}
		
		
	
			
	}
	
	void FixedUpdate()
	{
		if(useFov)
		{
			// A counter of 1 gives the initial value and 0 gives the target. For example,
			// m_FovSmooth 0.5 with fov going from 60 to 80 gives 70.
			Camera.main.fieldOfView = Mathf.Lerp(m_initFov, fov, (1-m_FovSmooth));
			m_cam.distance = Mathf.Lerp(m_initDistanceCam, distanceCam, (1-m_smoothDistance));
			
		}
		
	}
	
	
	
	
}
