/*
 * Maps level names to job types and, in the editor, draws one icon per job flag set on the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lorrorio.Core;

public class Job : MonoBehaviour
{
	public JobType availableJobs;

	[HideInInspector]
	public string id;

	/// <summary>
	/// Gets the job type from level name.
	/// </summary>
	/// <returns>The job type from level name.</returns>
	/// <param name="levelName">Level name.</param>
	public static JobType GetTypeFromLevelName (string levelName)
	{
		// Checks run in this order and the first case-sensitive substring match wins, so a name
		// holding both Arctic and Train gives Arctic. No match returns -1 cast to JobType.
		if (levelName.Contains ("Chase")) {
			return JobType.Police;
		} else if (levelName.Contains ("Firefighter")) {
			return JobType.Fire;
		} else if (levelName.Contains ("Airplane")) {
			return JobType.Airport;
		} else if (levelName.Contains ("Thief_Raid")) {
			return JobType.Raid;
		} else if (levelName.Contains ("Emergency")) {
			return JobType.Emergency;
		} else if (levelName.Contains ("Track")) {
			return JobType.Racer;
		} else if (levelName.Contains ("CGR")) {
			return JobType.CoastGuard;
		} else if (levelName.Contains ("Arctic")) {
			return JobType.Arctic;
		} else if (levelName.Contains ("Train")) {
			return JobType.Train;
		} else if (levelName.Contains ("Swamp")) {
			return JobType.Swamp;
		} else if (levelName.Contains ("DragRace")) {
			return JobType.DragRace;
		} else if (levelName.Contains ("Demolition")) {
			return JobType.Demolition;
		} else if (levelName.Contains ("TreasureHunter")) {
			return JobType.TreasureHunter;
		} else if (levelName.Contains ("Space")) {
			return JobType.SPACE;
		} else if (levelName.Contains ("DiverRescue")) {
			return JobType.DiverRescue;
		} else if (levelName.Contains ("FireHelicopter")) {
			return JobType.FireHelicopter;
		}

		return (JobType)(-1);
	}

	/// <summary>
	/// Runs only outside play mode. Bit i of availableJobs is read as the job (JobType)(1 &lt;&lt;
	/// i), so the enum values must be successive powers of two.
	/// </summary>
	void OnDrawGizmos ()
	{
		if (Application.isPlaying) return;
		
		List<JobType> jobsTypes = new List<JobType>();
		
		for (int i = 0; i < EnumExtensions.GetLength<JobType>(); i++) {
			JobType jobType = (JobType)(1 << i);
			if (FlagsHelper.IsSet<JobType>(this.availableJobs, jobType)) {
				jobsTypes.Add(jobType);
			}
		}
		
		// where to draw it
		float spacing = 6;
		// Centres the row on the object: three icons sit at -6, 0 and 6 along the scene camera's
		// right axis. Unity looks up each icon by name under the Assets/Gizmos folder.
		float currentX = -(jobsTypes.Count-1) * spacing * 0.5f;
		if (null != Camera.current) {		
			for (int i = 0; i < jobsTypes.Count; i++) {
				Gizmos.DrawIcon(this.transform.position + Camera.current.transform.TransformDirection(new Vector3(currentX, 0, 0)), "Jobs/" + jobsTypes[i].ToString()+"Gizmo", true);
				currentX += spacing;
			}
		}
	}
}
