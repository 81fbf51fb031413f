using System;
using System.IO;
using Lorrorio.ContentManager;
using UnityEngine;
using Xunit;

public class SceneHelperTests : IDisposable
{
	public SceneHelperTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static GameObject MainCamera()
	{
		Engine.SetScreenSize(800, 600);
		GameObject eye = new GameObject("Main Camera");
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		return eye;
	}

	static Collider Trigger(string layer)
	{
		GameObject go = new GameObject(layer);
		go.layer = LayerMask.NameToLayer(layer);
		return go.AddComponent<BoxCollider>();
	}

	static void Click()
	{
		Engine.SetMouseButton(0, true);
		Engine.Run(2);
		Engine.SetMouseButton(0, false);
		Engine.Step();
	}

	static Material Mat(string name)
	{
		return new Material(Shader.Find("Diffuse")) { name = name };
	}

	// ---------------------------------------------------------------- destroy after seconds or on collision

	[Fact]
	public void AProjectileBurstsIntoBricksOnWhatItHitsAndTheBricksGoAfterTheirDelay()
	{
		GameObject bricks = new GameObject("BricksBurst");
		bricks.SetActive(false);
		BricksParticles burst = bricks.AddComponent<BricksParticles>();
		burst.particles = new[] { Child(bricks, "Bricks").AddComponent<ParticleSystem>() };
		burst.delayToDestroy = 1f;
		Engine.MakePrefab(bricks);
		bricks.SetActive(true);

		GameObject ball = new GameObject("Ball");
		ball.transform.position = new Vector3(3f, 0f, 0f);
		DestroyOnCollision onHit = ball.AddComponent<DestroyOnCollision>();
		onHit.particles = bricks;
		GameObject smoke = new GameObject("Smoke");
		smoke.AddComponent<DestroyAfterSeconds>().delay = 0.5f;
		Engine.Step();

		ball.SendMessage("OnTriggerEnter", Trigger("Road"));
		Engine.Step();
		Assert.True(ball);
		Assert.Null(GameObject.Find("BricksBurst(Clone)"));

		ball.SendMessage("OnTriggerEnter", Trigger("Default"));
		Engine.Step();
		Assert.False(ball);
		GameObject spawned = GameObject.Find("BricksBurst(Clone)");
		Assert.Equal(new Vector3(3f, 0f, 0f), spawned.transform.position);
		Assert.True(spawned.GetComponentInChildren<ParticleSystem>().isPlaying);

		Engine.Run(25);
		Assert.False(smoke);
		Assert.True(spawned);
		Engine.Run(30);
		Assert.False(spawned);
	}

	// ---------------------------------------------------------------- click to destroy

	[Fact]
	public void TheExitButtonDestroysItsPopup()
	{
		GameObject popup = new GameObject("Popup");
		GameObject exit = Child(popup, "Exit");
		exit.AddComponent<DestroyTargetOnClick>().target = popup;

		exit.SendMessage("OnClick");
		Engine.Step();

		Assert.False(popup);
		Assert.False(exit);
	}

	// ---------------------------------------------------------------- clickable input through a raycast

	[Fact]
	public void AClickReachesOnlyTheNearestClickableAndNoneWhileTheCameraInputIsOff()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		GameObject eye = MainCamera();
		eye.AddComponent<ClickableInput>();
		GameObject[] parts = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			parts[i] = new GameObject("Part" + i);
			parts[i].transform.position = new Vector3(0f, 0f, 10f * (i + 1));
			parts[i].AddComponent<BoxCollider>();
			parts[i].AddComponent<VehiclePart>().vehicleType = VehicleType.Police;
		}
		VehicleCategory police = VehiclePartController.Instance.GetVehicleCategories()[(int)VehicleType.Police];
		Engine.SetMousePosition(new Vector3(400, 300, 0));

		eye.BroadcastMessage("SetInputEnabled", false);
		Click();
		Assert.True(parts[0]);
		Assert.Equal(0, police.count);

		eye.BroadcastMessage("SetInputEnabled", true);
		Click();
		Assert.False(parts[0]);
		Assert.True(parts[1]);
		Assert.Equal(1, police.count);
	}

	// ---------------------------------------------------------------- look at the camera

	[Fact]
	public void ABillboardTurnsAsTheCameraDoesAndSwitchesOffWithoutOne()
	{
		GameObject lonely = new GameObject("Lonely");
		LookAtCamera idle = lonely.AddComponent<LookAtCamera>();
		Engine.Step();
		Assert.False(idle.enabled);

		GameObject eye = MainCamera();
		GameObject sign = new GameObject("Sign");
		sign.AddComponent<LookAtCamera>();
		eye.transform.rotation = Quaternion.Euler(30f, 120f, 0f);
		Engine.Step();

		Assert.Equal(eye.transform.rotation, sign.transform.rotation);
	}

	// ---------------------------------------------------------------- fade near the camera

	[Fact]
	public void ABuildingFadesAsTheCameraComesNearAndHidesItsSignUntilItLeaves()
	{
		GameObject city = new GameObject("City");
		BuildingVisual visual = city.AddComponent<BuildingVisual>();
		visual.unlockedStuds = Mat("studs_unlocked");
		visual.lockedStuds = Mat("studs_locked");

		GameObject building = new GameObject("HighRise");
		building.tag = "Building";
		GenericBuilding looks = building.AddComponent<GenericBuilding>();
		looks.unlockedMaterial = Mat("highRise_unlocked");
		looks.lockedMaterial = Mat("highRise_Locked");
		GameObject model = Child(building, "Model");
		model.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(new Vector3(0f, 10f, 0f), new Vector3(10f, 20f, 10f)) };
		model.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat("highRise"), Mat("studs") };
		GameObject sign = Child(building, "Sign");
		building.AddComponent<FadeWhenNearCamera>();
		building.AddComponent<HideWithFade>().target = sign.transform;

		GameObject eye = MainCamera();
		eye.transform.position = new Vector3(0f, 10f, -30f);
		BuildingFader fader = eye.AddComponent<BuildingFader>();
		fader.transparentShader = Shader.Find("Transparent/Diffuse");
		fader.transparentGrayscaleShader = Shader.Find("Transparent/Grayscale");
		fader.radius = 5f;
		Engine.Run(3);
		Assert.True(sign.activeSelf);

		eye.transform.position = new Vector3(0f, 10f, -8f);
		Engine.Run(2);
		Material[] faded = model.GetComponent<MeshRenderer>().sharedMaterials;
		Assert.Same(fader.transparentShader, faded[0].shader);
		Assert.Equal(9f / 25f, faded[1].color.a, 4);
		Assert.False(sign.activeSelf);

		eye.transform.position = new Vector3(0f, 10f, -30f);
		Engine.Run(2);
		Material[] back = model.GetComponent<MeshRenderer>().sharedMaterials;
		Assert.Same(looks.unlockedMaterial, back[0]);
		Assert.Same(visual.unlockedStuds, back[1]);
		Assert.True(sign.activeSelf);
	}

	// ---------------------------------------------------------------- match a transform

	[Fact]
	public void AFollowerCatchesUpWithItsTargetAndTakesItsCorrectedTurn()
	{
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(2f, 0f, 0f);
		GameObject follower = new GameObject("Follower");
		follower.AddComponent<MatchTransform>().target = target.transform;
		Engine.Step();
		Assert.Equal(new Vector3(2f, 0f, 0f), follower.transform.position);

		target.transform.position = new Vector3(12f, 0f, 0f);
		target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Engine.Step();
		Assert.Equal(8f, follower.transform.position.x, 3);

		Engine.Run(100);
		Quaternion corrected = target.transform.rotation * Quaternion.Euler(-90f, 180f, 0f);
		Assert.True(Quaternion.Angle(corrected, follower.transform.rotation) < 0.5f);
	}

	// ---------------------------------------------------------------- pools

	[Fact]
	public void ThePoolHandsOutItsObjectsInTurnAndRecallsThem()
	{
		GameObject coin = new GameObject("Coin");
		coin.AddComponent<BoxCollider>();
		Engine.MakePrefab(coin);

		GameObject go = new GameObject("Pool");
		go.SetActive(false);
		CircularObjectPool pool = go.AddComponent<CircularObjectPool>();
		pool._prefabs = new[] { coin };
		pool._bufferAmount = new[] { 2 };
		go.SetActive(true);
		Assert.Equal(2, go.transform.childCount);
		Assert.False(go.transform.GetChild(0).gameObject.activeSelf);

		GameObject a = CircularObjectPool.instance.GetObjectForType("Coin");
		GameObject b = CircularObjectPool.instance.GetObjectForType("Coin");
		Assert.NotSame(a, b);
		Assert.True(a.activeSelf && b.activeSelf);
		Assert.Equal("Coin", a.name);
		Assert.Same(a, CircularObjectPool.instance.GetObjectForType("Coin"));
		Assert.Null(CircularObjectPool.instance.GetObjectForType("Star"));

		CircularObjectPool.instance.RecallAllObjectsForType("Coin");
		Assert.False(a.activeSelf || b.activeSelf);
		Assert.False(pool._objects[0].Add(coin));
	}

	// ---------------------------------------------------------------- material swaps

	[Fact]
	public void TheMobileSceneSwapsEachMaterialForItsMobileVersionWhereThereIsOne()
	{
		Material mobileBrick = Mat("brick_Mobile");
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat("brick (Instance)"), Mat("glass") };
		wall.AddComponent<SwapMobileMaterial>();

		GameObject go = new GameObject("SwapMaterials");
		go.SetActive(false);
		go.AddComponent<SwapMaterialController>().materials = new[] { mobileBrick, Mat("roof_Mobile") };
		go.SetActive(true);
		Engine.Step();

		Material[] worn = wall.GetComponent<Renderer>().sharedMaterials;
		Assert.Same(mobileBrick, worn[0]);
		Assert.Equal("glass", worn[1].name);
	}

	// ---------------------------------------------------------------- an animal's track played by the player

	[Fact]
	public void OnlyThePlayerComingNearPlaysTheAnimalsTrack()
	{
		GameObject track = new GameObject("DeerTrack");
		Animation run = track.AddComponent<Animation>();
		run.clip = new AnimationClip { name = "DeerRun", length = 3f };
		run.playAutomatically = false;
		track.AddComponent<AnimalTrack>();
		GameObject zone = Child(track, "Zone");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<TriggerAnimalTrack>();
		Engine.Step();
		GameObject other = new GameObject("Car");
		GameObject player = new GameObject("Player");
		player.tag = "Player";

		zone.SendMessage("OnTriggerEnter", other.AddComponent<BoxCollider>());
		Assert.False(run.isPlaying);
		zone.SendMessage("OnTriggerEnter", player.AddComponent<BoxCollider>());
		Assert.True(run.isPlaying);
	}

	// ---------------------------------------------------------------- asset-bundle manifests

	[Fact]
	public void AManifestSavedAsJsonReadsBackAndTheBundleControllerFetchesFromIt()
	{
		string bundleFile = Path.Combine(Application.persistentDataPath, "vehicles.unity3d");
		File.WriteAllBytes(bundleFile, new byte[] { 1, 2, 3 });
		ManifestData manifest = new ManifestData { version = "1.2.0", buildNumber = 7 };
		manifest.content["vehicles.unity3d"] = new AssetData { name = "vehicles.unity3d", size = 3, hash = "abc", required = false, url = "file://" + bundleFile };
		Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "Android"));

		AssetBundleConfig.Save(manifest, "Android");
		string json = File.ReadAllText(Path.Combine(Path.Combine(Application.streamingAssetsPath, "Android"), AssetBundleConfig.MANIFEST_FILE));
		ManifestData read = AssetBundleConfig.LoadManifest(new TextAsset(json));

		Assert.Contains("\n", json);
		Assert.Equal("1.2.0", read.version);
		Assert.Equal(7, read.buildNumber);
		AssetData data = read.content["vehicles.unity3d"];
		Assert.Equal(3, data.size);
		Assert.False(data.required);
		Assert.Null(AssetBundleConfig.LoadManifest((TextAsset)null));

		AssetBundleController controller = AssetBundleController.Instance;
		controller.manifest = read;
		controller.StartCoroutine(controller.LoadBundle("vehicles.unity3d"));
		for (int i = 0; i < 50 && controller.bundles["vehicles.unity3d"].state == BundleDownloadState.LOADING; i++)
		{
			Engine.Step();
			System.Threading.Thread.Sleep(5);
		}
		Assert.Equal(BundleDownloadState.LOADED, controller.bundles["vehicles.unity3d"].state);
		Assert.Equal(1f, controller.GetProgressForBundles(new[] { "vehicles.unity3d" }));
	}
}
