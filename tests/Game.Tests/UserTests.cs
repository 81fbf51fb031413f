using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UserTests : IDisposable
{
	public UserTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); GameController.lite = false; }

	// A new session of the game: the User of the last one is gone, a new one loads the save in Awake.
	static User NewSession(UserSaveFormat format = UserSaveFormat.Prefs)
	{
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.dataPath, "Data"));
		User old = UnityEngine.Object.FindObjectOfType(typeof(User)) as User;
		if (old) UnityEngine.Object.DestroyImmediate(old.gameObject);
		GameObject go = new GameObject("User");
		go.SetActive(false);
		User user = go.AddComponent<User>();
		user.format = format;
		go.SetActive(true);
		return user;
	}

	// The player's progress survives the session in each save format.
	[Theory]
	[InlineData(UserSaveFormat.Prefs)]
	[InlineData(UserSaveFormat.Xml)]
	[InlineData(UserSaveFormat.Json)]
	public void ASaveIsLoadedBackInTheNextSession(UserSaveFormat format)
	{
		User user = NewSession(format);
		user.EarnStuds(120);
		user.RemoveStuds(20);
		user.SetTutorialStage(TutorialStage.Jobs);
		user.SetBuildingType("NC01_1", BuildingType.PizzaShop);
		user.SetNeighborhoodUnlocked("NC02", true);
		user.SetMinifigUnlocked("Chef", true);
		user.SetPromoUnlocked("CODE1", true);
		user.Save();

		user = NewSession(format);
		Assert.Equal(100, user.GetStuds());
		Assert.Equal(120, user.GetLifetimeStuds());
		Assert.Equal(TutorialStage.Jobs, user.GetTutorialStage());
		Assert.Equal(BuildingType.PizzaShop, user.GetBuildingType("NC01_1"));
		Assert.True(user.GetNeighborhoodUnlocked("NC02"));
		Assert.True(user.GetMinifigUnlocked("Chef"));
		Assert.True(user.GetPromoUnlocked("CODE1"));
	}

	[Fact]
	public void ARemoteSaveIsMergedWithTheLocalOne()
	{
		User user = NewSession();
		user.EarnStuds(50);
		user.SetBuildingType("NC01_1", BuildingType.PizzaShop);
		user.SetPromoUnlocked("LOCAL", true);
		user.Save();

		UserData remote = new UserData();
		remote.studs = 80;
		remote.lifetimeStuds = 10;
		remote.tutorialStage = TutorialStage.Completed;
		remote.promoKeys.Add("REMOTE");
		remote.promoValues.Add(true);
		string xml = Lego.Serializer.SerializeObjectToString(new UserEncapsulateData(Lego.Serializer.Compress(Lego.Serializer.SerializeObjectToString(remote))));
		user.LoadUserState(xml);
		Engine.Run(3);

		Assert.Equal(80, user.GetStuds());
		Assert.Equal(50, user.GetLifetimeStuds());
		Assert.Equal(TutorialStage.Completed, user.GetTutorialStage());
		Assert.Equal(BuildingType.PizzaShop, user.GetBuildingType("NC01_1"));
		Assert.True(user.GetPromoUnlocked("LOCAL") && user.GetPromoUnlocked("REMOTE"));
	}

	[Fact]
	public void ASignedInPlayerWithNoRemoteSaveStartsFromTheLocalOne()
	{
		User user = NewSession();
		user.SetBuildingType("NC01_1", BuildingType.PizzaShop);
		user.Save();

		LegoAPI.Instance.isLogged = LegoAPI.Instance.isStateLoaded = true;
		Assert.Equal(BuildingType.PizzaShop, NewSession().GetBuildingType("NC01_1"));
	}

	[Fact]
	public void AFirstSignInKeepsTheLocalSaveForTheNextSession()
	{
		User user = NewSession();
		user.SetBuildingType("NC01_1", BuildingType.PizzaShop);
		user.Save();

		LegoAPI.Instance.isFirstPlay = true;
		user.LoadUserState(Lego.Serializer.SerializeObjectToString(new UserEncapsulateData(Lego.Serializer.Compress(Lego.Serializer.SerializeObjectToString(new UserData())))));
		Engine.Run(3);

		Assert.Equal(BuildingType.PizzaShop, NewSession().GetBuildingType("NC01_1"));
	}

	[Fact]
	public void TheCityCameraComesBackWhereAndAsCloseAsItWasLeft()
	{
		User user = NewSession();
		GameObject cam = new GameObject("Main Camera", typeof(CameraZoom));
		cam.transform.position = new Vector3(10f, 50f, 20f);
		cam.SendMessage("SetZoom", 0.8f);
		user.SaveCityCameraPosition(cam);
		Application.LoadLevel("Garage");
		Engine.Step();

		GameObject back = new GameObject("Main Camera", typeof(CameraZoom));
		back.transform.position = new Vector3(0f, 50f, 0f);
		user.LoadCityCameraPosition(back);

		Assert.Equal(new Vector3(10f, 50f, 20f), back.transform.position);
		Assert.Equal(0.8f, back.GetComponent<CameraZoom>().targetZoom);
	}

	// Studs earned and spent; the HUD counts up to them.
	[Fact]
	public void TheHudCountsTheStudsEarnedAndSpent()
	{
		User user = NewSession();
		int earned = 0;
		Callback<int> onEarn = a => earned += a;
		Messenger<int>.AddListener("EarnStuds", onEarn);
		GameObject hud = new GameObject("Studs", typeof(UILabel), typeof(UIStuds));
		Engine.Step();

		user.EarnStuds(1500);
		Engine.Run(60);
		Assert.Equal("1,500$", hud.GetComponent<UILabel>().text);

		Assert.True(user.RemoveStuds(500));
		Engine.Run(60);
		Messenger<int>.RemoveListener("EarnStuds", onEarn);

		Assert.Equal("1,000$", hud.GetComponent<UILabel>().text);
		Assert.Equal(1500, earned);
		Assert.Equal(1500, user.GetLifetimeStuds());
		Assert.True(user.HasStuds(1000));
		Assert.False(user.HasStuds(1001));
	}

	[Fact]
	public void StudsThePlayerHasNotAreNotSpent()
	{
		User user = NewSession();
		user.EarnStuds(30);

		Assert.False(user.RemoveStuds(31));
		Assert.False(user.EarnStuds(-5));
		Assert.Equal(30, user.GetStuds());
	}

	// Studs deposited into the LEGO ID currency; the service refuses (never signed in), the deposit is reversed.
	[Fact]
	public void ARefusedDepositGivesTheStudsBack()
	{
		User user = NewSession();
		TransactionManager.Instance.SetUser(user.userId);
		user.EarnStuds(100);
		Assert.Contains("<Transaction ", PlayerPrefs.GetString(TransactionManager.TRANSACTION_KEY));
		Engine.Run(3);

		Assert.Equal(100, user.GetStuds());
		Assert.Equal(0, LegoAPI.Instance.Currency);
		string queue = PlayerPrefs.GetString(TransactionManager.TRANSACTION_KEY);
		Assert.Contains("user_default_transactions", queue);
		Assert.DoesNotContain("<Transaction ", queue);
		Assert.Equal(100, NewSession().GetStuds());
	}

	[Fact]
	public void ATransactionLeftQueuedByTheLastSessionIsSentAgain()
	{
		Transactions left = new Transactions();
		UserTransactions mine = new UserTransactions("u1_transactions");
		mine.transactions.Add(new CurrencyTransaction("t1", 30, TransactionType.Withdraw));
		left.userTransactions.Add(mine);
		PlayerPrefs.SetString(TransactionManager.TRANSACTION_KEY, Lego.Serializer.SerializeObjectToString(left));
		User user = NewSession();
		user.EarnStuds(40);

		TransactionManager.Instance.SetUser("u1");
		TransactionManager.Instance.SendTransactionsToServer();
		Engine.Run(3);

		Assert.DoesNotContain("t1", PlayerPrefs.GetString(TransactionManager.TRANSACTION_KEY));
		Assert.Equal(40, user.GetStuds());
		Assert.Equal(0, LegoAPI.Instance.Currency);
	}

	// A web server on 127.0.0.1 that answers each path from a table and keeps what was asked of it.
	class LocalServer : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();
		public readonly Dictionary<string, string> answers = new Dictionary<string, string>();
		public readonly List<string> asked = new List<string>();
		public readonly string url;

		public LocalServer()
		{
			System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			m_listener.Prefixes.Add(url);
			m_listener.Start();
			m_listener.BeginGetContext(Serve, null);
		}

		void Serve(IAsyncResult result)
		{
			HttpListenerContext context;
			try { context = m_listener.EndGetContext(result); m_listener.BeginGetContext(Serve, null); }
			catch (Exception) { return; }
			string path = context.Request.Url.AbsolutePath;
			string body = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
			string answer;
			lock (asked) { asked.Add(context.Request.HttpMethod + " " + path + (body.Length > 0 ? " " + body : "")); answers.TryGetValue(path, out answer); }
			context.Response.StatusCode = answer == null ? 500 : 200;
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(answer ?? "refused");
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		public void Dispose() { m_listener.Close(); }
	}

	static void StepUntil(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done() && DateTime.Now < end)
		{
			Engine.Step();
			System.Threading.Thread.Sleep(5);
		}
	}

	// The portal's URLs pointed at the local server, which knows a balance of 40 and a token; the scene's currency object.
	static LegoCurrencyManager OpenPortal(LocalServer server)
	{
		foreach (string field in new[] { "tokenURL", "balanceURL", "depositURL" })
			typeof(LegoCurrencyManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, server.url + field.Replace("URL", "") + (field == "depositURL" ? "/" : ""));
		server.answers["/balance"] = "<data><response>40</response></data>";
		server.answers["/token"] = "<data><response>TOK</response><checksum>c</checksum></data>";
		return new GameObject("LegoCurrency", typeof(LegoCurrencyManager), typeof(LegoCurrencyController)).GetComponent<LegoCurrencyManager>();
	}

	// The studs deposited on the web portal, checked against its balance.
	[Fact]
	public void StudsAreDepositedOnTheWebPortal()
	{
		User user = NewSession();
		user.EarnStuds(200);
		using (LocalServer portal = new LocalServer())
		{
			LegoCurrencyManager web = OpenPortal(portal);
			user.EarnStuds(100);
			portal.answers["/deposit/300/TOK"] = "<data><response>ok</response></data>";
			List<string> heard = new List<string>();
			Callback<bool> onIcon = b => heard.Add("icon " + b);
			Callback<int> onDeposited = n => heard.Add("deposited " + n);
			Messenger<bool>.AddListener("UpdateIconState", onIcon);
			Messenger<int>.AddListener("StudsDeposited", onDeposited);

			Messenger<LegoCurrencyManager.CurrentOperation>.Broadcast("BeginRequest", LegoCurrencyManager.CurrentOperation.CheckStatus);
			StepUntil(() => heard.Count == 1);
			portal.answers["/balance"] = "<data><response>340</response></data>";
			web.TransferStudsToWeb();
			StepUntil(() => heard.Count == 2);
			Messenger<bool>.RemoveListener("UpdateIconState", onIcon);
			Messenger<int>.RemoveListener("StudsDeposited", onDeposited);

			Assert.Equal(new[] { "icon True", "deposited 300" }, heard);
			Assert.Equal(new[] { "GET /balance", "GET /token", "POST /deposit/300/TOK " + LegoAPI.Instance.CalculateChecksum("300TOK", "YOUR_CHECKSUM_KEY"), "GET /balance" }, portal.asked);
		}
	}

	[Fact]
	public void ADepositThePortalRefusesOrMiscountsIsReportedFailed()
	{
		User user = NewSession();
		user.EarnStuds(300);
		using (LocalServer portal = new LocalServer())
		{
			LegoCurrencyManager web = OpenPortal(portal);
			List<bool> results = new List<bool>();
			Callback<bool> onResult = r => results.Add(r);
			Messenger<bool>.AddListener("TransferResultReceived", onResult);

			web.TransferStudsToWeb();
			StepUntil(() => results.Count == 1);
			portal.answers["/deposit/300/TOK"] = "<data><response>ok</response></data>";
			web.TransferStudsToWeb();
			StepUntil(() => results.Count == 2);
			Messenger<bool>.RemoveListener("TransferResultReceived", onResult);

			Assert.Equal(new[] { false, false }, results);
			Assert.Equal(300, user.GetStuds());
		}
	}

	[Fact]
	public void WithoutAConnectionTheAnswerIsNotAwaited()
	{
		NewSession();
		using (LocalServer portal = new LocalServer())
		{
			OpenPortal(portal);
			bool heard = false;
			Callback<bool> onIcon = b => heard = true;
			Messenger<bool>.AddListener("UpdateIconState", onIcon);
			Application.internetReachability = NetworkReachability.NotReachable;

			string log = Logged(() =>
			{
				Messenger<LegoCurrencyManager.CurrentOperation>.Broadcast("BeginRequest", LegoCurrencyManager.CurrentOperation.CheckStatus);
				Engine.Run(20);
				System.Threading.Thread.Sleep(200);
				Engine.Run(20);
			});
			Messenger<bool>.RemoveListener("UpdateIconState", onIcon);

			Assert.False(heard);
			Assert.Contains("iOSNativeCallHandler: no connection window", log);
		}
	}

	// What the game logs while an action runs.
	static string Logged(Action action)
	{
		System.Text.StringBuilder log = new System.Text.StringBuilder();
		Application.LogCallback onLog = (message, stack, type) => log.AppendLine(message);
		Application.logMessageReceived += onLog;
		try { action(); }
		finally { Application.logMessageReceived -= onLog; }
		return log.ToString();
	}

	// Crooks caught for the web rewards: at lifetime-stud thresholds, after a won job, and on a click.
	[Fact]
	public void CrooksAreCaughtForStudsWinsAndClicks()
	{
		User user = NewSession();
		CTCController.Instance.SetData("<crooks><stud1>11</stud1><stud3>13</stud3><policegamemedium>21</policegamemedium><bank>31</bank></crooks>");
		GameObject crook = new GameObject("Crook", typeof(CatchCrookOnClick));
		crook.GetComponent<CatchCrookOnClick>().key = "bank";
		user.SetCurrentDifficulty(1);

		string log = Logged(() =>
		{
			user.EarnStuds(999);
			user.EarnStuds(1);
			Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, false);
			Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
			crook.SendMessage("OnClick");
		});

		Assert.Equal(new[] { "13", "21", "31" }, System.Text.RegularExpressions.Regex.Matches(log, @"crook (\d+)").Select(m => m.Groups[1].Value));
	}

	// What the lite build hides and locks in the city once the tutorial is done.
	[Fact]
	public void TheLiteCityHidesTheRedeemCodeAndLocksAllButItsVehicles()
	{
		GameController.lite = true;
		Application.LoadLevel("City");
		Engine.Step();
		User user = NewSession();
		user.SetTutorialStage(TutorialStage.Completed);
		GameObject hud = new GameObject("UI Root");
		hud.tag = "UIRoot";
		Transform path = hud.transform;
		foreach (string part in "Camera/Anchor - Left/Buttons/Redeem Code Button".Split('/'))
		{
			GameObject child = new GameObject(part);
			child.transform.parent = path;
			path = child.transform;
		}
		GameObject redeem = path.gameObject;
		new GameObject("LiteVersionController", typeof(LiteVersionController));
		Engine.Run(3);

		Assert.False(redeem);
		Assert.True(VehiclePartController.Instance.IsUnlocked("police_car"));
		Assert.False(VehiclePartController.Instance.IsUnlocked("police_truck"));
		Assert.False(VehiclePartController.Instance.IsUnlocked("car_generic"));
	}

	[Fact]
	public void TheLitePlazaLeavesOneMinifigToCustomize()
	{
		GameController.lite = true;
		Application.LoadLevel("Plaza");
		Engine.Step();
		NewSession();
		for (int i = 0; i < 4; i++)
		{
			GameObject go = new GameObject("Minifig" + i, typeof(BoxCollider));
			go.SetActive(false);
			CustomMinifig minifig = go.AddComponent<CustomMinifig>();
			minifig.head = minifig.body = minifig.legs = new SkinnedMeshRenderer[0];
			go.SetActive(true);
		}
		new GameObject("LiteVersionController", typeof(LiteVersionController));
		Engine.Run(3);

		CustomMinifig[] minifigs = UnityEngine.Object.FindObjectsOfType(typeof(CustomMinifig)) as CustomMinifig[];
		Assert.Equal(new[] { false, false, true, false }, minifigs.Select(m => m.collider.enabled));
	}

	// A click on a mission button is tracked as a Google Analytics event, pushed to the web page's _gaq.
	[Fact]
	public void AMissionClickIsTrackedAsAnAnalyticsEvent()
	{
		GameObject button = new GameObject("Mission", typeof(ShowMissionProgressOnClick));
		button.GetComponent<ShowMissionProgressOnClick>().id = "M12";
		Engine.Step();

		string log = Logged(() => button.SendMessage("OnClick"));

		Assert.Contains("ExternalCall _gaq.push([\"_trackEvent\",\"Neighborhoods\",\"MissionClicked\",\"M12\",0])", log);
	}

	[Fact]
	public void AnEventWithoutALabelIsSentWithAnEmptyOneAndItsValueAsANumber()
	{
		Dictionary<string, string> props = new Dictionary<string, string>();
		props["category"] = "Minigame";
		props["action"] = "Score";
		props["value"] = "1500";

		string log = Logged(() => AnalyticsManager.Instance.LogEvent(props));

		Assert.Contains("_gaq.push([\"_trackEvent\",\"Minigame\",\"Score\",\"\",1500])", log);
	}
}
