using System;
using UnityEngine;
using Xunit;

public class TrackTests : IDisposable
{
	public TrackTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	static ArcTrack MakeTrack(string name, Vector3 position, Vector3 forward, params float[] angleLengths)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.rotation = Quaternion.LookRotation(forward);
		ArcTrack track = go.AddComponent<ArcTrack>();
		for (int i = 0; i < angleLengths.Length; i += 2)
			track.AddArc(angleLengths[i], angleLengths[i + 1]);
		return track;
	}

	static void Join(Track from, params Track[] to)
	{
		from.joint = new GameObject(from.name + " joint").AddComponent<TrackJoint>();
		from.joint.connections = to;
	}

	// A: 10 straight then a quarter turn 10 long; B: 20 straight from A's end, behind A's joint
	static void TwoTracks(out ArcTrack a, out ArcTrack b)
	{
		a = MakeTrack("A", Vector3.zero, Vector3.forward, 0, 10, 90, 10);
		b = MakeTrack("B", a.endPoint, a.endDirection, 0, 20);
		Join(a, b);
	}

	[Fact]
	public void ARunnerFollowsTheTracksAcrossTheJointToTheEnd()
	{
		ArcTrack a, b;
		TwoTracks(out a, out b);

		GameObject car = new GameObject("car");
		car.AddComponent<Movement>().maxSpeed = 10;
		car.AddComponent<DestroyAtEndOfTrack>();
		Runner runner = car.GetComponent<Runner>();
		runner.track = a;

		Engine.Run(150, 0.02f);

		Assert.Same(b, runner.track);
		Assert.Equal(30f, runner.totalDistance, 2);
		Assert.True(Vector3.Distance(b.startPoint + b.startDirection * 10, car.transform.position) < 0.01f);

		Engine.Run(60, 0.02f);
		Assert.True(runner.endOfTrack);
		Assert.True(car == null);
	}

	[Fact]
	public void ATrainCarriesItsWagonOnTwoAxlesAlongTheTrack()
	{
		ArcTrack a, b;
		TwoTracks(out a, out b);

		GameObject wagon = new GameObject("wagon");
		RailVehicle rail = wagon.AddComponent<RailVehicle>();
		rail.frontAxle = new GameObject("front").transform;
		rail.frontAxle.position = new Vector3(0, 0, 2);
		rail.rearAxle = new GameObject("rear").transform;
		rail.rearAxle.position = new Vector3(0, 0, -2);
		rail.rearExtent = 1;

		Train train = new GameObject("train").AddComponent<Train>();
		train.track = a;
		train.speed = 10;
		train.CreateWithVehicles(new GameObject[] { wagon });

		Engine.Run(150, 0.02f);

		// rear axle 1 + 30 along the tracks, front axle 5 + 30: both on B, the wagon's hitch on the front one
		Assert.True(Vector3.Distance(b.startPoint + b.startDirection * 13, wagon.transform.position) < 0.05f, wagon.transform.position.ToString());
		Assert.True(Vector3.Angle(b.startDirection, wagon.transform.forward) < 1f);
	}
}
