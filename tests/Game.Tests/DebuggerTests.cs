using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lorrorio.Unity.Debugger;
using Lorrorio.Unity.Debugger.Modules;
using Lorrorio.Unity.Debugger.Modules.Fps;
using Lorrorio.Unity.Debugger.Modules.Inspector;
using UnityEngine;
using Xunit;
using DebugConsole = Lorrorio.Unity.Debugger.Console;

public class DebuggerTests : IDisposable
{
	readonly List<string> m_log = new List<string>();

	public DebuggerTests()
	{
		Engine.Reset();
		Application.logMessageReceived += OnLog;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Engine.Reset();
	}

	void OnLog(string message, string stackTrace, LogType type) { m_log.Add(type + ": " + message); }

	static string Type(ICommandLine commandLine, string input, KeyCode key, ref int historyIndex)
	{
		bool autoComplete = false, snapToEnd = false;
		Engine.SetGUIEvent(new Event { type = EventType.KeyDown, keyCode = key });
		return CommandLineDrawer.Draw(commandLine, input, ref historyIndex, ref autoComplete, ref snapToEnd);
	}

	// A new launch of the player: the debugger's statics start empty, as in a new process.
	static Debugger Launch()
	{
		typeof(Debugger).GetField("_exists", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		((System.Collections.IDictionary)typeof(ModuleManager).GetField("_modules", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		Application.LoadLevel("Preloader");
		Engine.Step();
		return UnityEngine.Object.FindObjectOfType<Debugger>();
	}

	static void Press(KeyCode key)
	{
		Engine.SetGUIEvent(new Event { type = EventType.KeyDown, keyCode = key });
		Engine.Step();
		Engine.SetGUIEvent(null);
	}

	// A command typed on the command line runs, its answer is shown and the line kept in the history.
	[Fact]
	public void ATypedCommandRunsShowsItsAnswerAndIsKept()
	{
		CLI.Init();
		LocalCommandLine commandLine = new LocalCommandLine();
		int historyIndex = 0;

		string left = Type(commandLine, "app.name", KeyCode.Return, ref historyIndex);

		Assert.Equal("Log: AppName -> LegoCity", m_log.Last());
		Assert.Equal("app.name", commandLine.History.Last());
		Assert.Equal(commandLine.History.Count, historyIndex);
		Assert.Equal(string.Empty, left);
		Assert.Equal("app.name", Type(commandLine, string.Empty, KeyCode.UpArrow, ref historyIndex));
	}

	[Fact]
	public void TheAppCommandsAnswerFromTheBuildInfo()
	{
		CLI.Init();
		int historyIndex = 0;
		Type(new LocalCommandLine(), "app.fulllabel", KeyCode.Return, ref historyIndex);
		Assert.Equal("Log: AppFullLabel -> LegoCity-0.0.0+0.unknown.unknown.DEV", m_log.Last());
	}

	[Fact]
	public void TabCompletesAUniqueCommandOrTheCommonPrefixOfSeveral()
	{
		CLI.Init();
		LocalCommandLine commandLine = new LocalCommandLine();
		int historyIndex = 0;
		Assert.Equal("module.list;app.name", Type(commandLine, "module.list;app.na", KeyCode.Tab, ref historyIndex));
		Assert.Equal("app.android.", Type(commandLine, "app.an", KeyCode.Tab, ref historyIndex));
	}

	[Fact]
	public void AnUnknownCommandIsReportedAndTheOthersOfTheLineStillRun()
	{
		CLI.Init();
		CLI.Execute("no.such.command; app.name");
		Assert.Equal(new[] { "Warning: Unknown command 'no.such.command'", "Log: AppName -> LegoCity" }, m_log.ToArray());
	}

	public static int Lives { get; set; }
	public static bool Paused { get; set; }

	[Fact]
	public void SettersParseTheirArgumentAndABoolWithoutOneToggles()
	{
		PropertyInfo lives = typeof(DebuggerTests).GetProperty("Lives");
		PropertyInfo paused = typeof(DebuggerTests).GetProperty("Paused");
		Assert.Equal("Set value of 'Lives' to '3'", CLIAutoCommands.IntSetterCommand(lives, null)(new[] { "lives", "3" }));
		Assert.Equal("Argument at pos 1 is not a System.Int32.", CLIAutoCommands.IntSetterCommand(lives, null)(new[] { "lives", "x" }));
		Assert.Equal(3, Lives);
		Paused = false;
		Assert.Equal("Toggled 'Paused' to True", CLIAutoCommands.BoolSetterCommand(paused, null)(new[] { "paused" }));
		Assert.Equal("Toggled 'Paused' to False", CLIAutoCommands.BoolSetterCommand(paused, null)(new[] { "paused", "false" }));
	}

	// Unity's log messages reach the console as events of their type, shown by their first line.
	[Fact]
	public void UnityLogMessagesBecomeConsoleEventsOfTheirType()
	{
		DebugConsole console = new DebugConsole();
		UnityConsoleAppender.SetConsole(console);

		Debug.LogWarning("Low fuel\nat Truck.Update");

		IConsoleEvent warning = console.Events.Last();
		Assert.Equal(ConsoleEventType.Warning, warning.Type);
		Assert.Equal("Low fuel", warning.MessageShort);
		Assert.Equal("[WARNING]", warning.Type.GetPrefix());
		Assert.Equal("UnityConsoleAppender attached", console.Events[0].Message);
	}

	[Fact]
	public void AClickOnALogRowTogglesItsStackTraceAndCtrlLClearsTheConsole()
	{
		DebugConsole console = new DebugConsole();
		UnityConsoleAppender.SetConsole(console);
		Debug.LogError("Missing prefab");

		Engine.SetGUIClick(string.Empty);
		ConsoleDrawer.Draw(console, GUIStyle.none);
		Assert.False(console.Events[0].ShowStackTrace);
		Assert.True(console.Events[1].ShowStackTrace);

		Engine.SetGUIEvent(new Event { type = EventType.KeyDown, keyCode = KeyCode.L, modifiers = EventModifiers.Control });
		ConsoleDrawer.Draw(console, GUIStyle.none);
		Assert.Empty(console.Events);
	}

	[Fact]
	public void TheConsoleKeepsOnlyTheLastThousandEvents()
	{
		DebugConsole console = new DebugConsole();
		for (int i = 0; i <= DebugConsole.kMaxLogEntries; i++) console.Log("line " + i);
		Assert.Equal(DebugConsole.kMaxLogEntries, console.Events.Count);
		Assert.Equal("line 1", console.Events[0].Message);
	}

	// The game's start makes the debugger root, with its windows and its modules, and the console runs what is typed.
	[Fact]
	public void TheGameStartsTheDebuggerRootWithItsWindowsAndModules()
	{
		Debugger root = Launch();
		Assert.NotNull(root.GetComponent<GUIButtons>());
		Assert.NotNull(root.GetComponent<UIVersion>());
		Assert.NotNull(ModuleManager.GetModule<RuntimeInspector>());

		Application.LoadLevel("City_Mobile");
		Engine.Step();
		Press(KeyCode.BackQuote);
		Engine.SetGUIText("app.name");
		Engine.Step();
		Assert.True(DebuggerSharedGUI.IsPointInGUI(new Vector2(10f, 10f)));
		Press(KeyCode.Return);

		Assert.NotNull(root.GetComponent<GUIConsole>());
		Assert.Equal("Log: AppName -> LegoCity", m_log.Last());
	}

	[Fact]
	public void TheButtonPanelWalksCommandPanelGroupsAndRunsACommand()
	{
		Launch();
		Press(KeyCode.F1);
		Engine.SetGUIClick("App");
		Engine.Step();
		Engine.SetGUIClick("Name");
		Engine.Step();
		Assert.Equal("Log: AppName -> LegoCity", m_log.Last());
	}

	// A key shows the hierarchy of live objects; a click selects one, whose fields the inspector shows and edits.
	[Fact]
	public void TheHierarchySelectsAnObjectWhoseFieldsTheInspectorEdits()
	{
		GameObject root = Launch().gameObject;
		DebuggerSharedGUI.SetSharedSkin(new GUISkin());
		root.AddComponent<GUIHierarchy>();
		root.AddComponent<GUIInspector>();
		CLI.Execute("module.load runtimeinspector");
		GameObject truck = new GameObject("Truck");
		Engine.Run(60);

		Press(KeyCode.F2);
		Engine.SetGUIEvent(new Event { type = EventType.Layout });
		Engine.Step();
		Engine.SetGUIClick("Truck");
		Engine.Step();
		Engine.SetGUIText("7");
		Engine.Step();

		Assert.Equal("Truck", GUIInspector.inspectedObject.name);
		Assert.Equal(new Vector3(7f, 0f, 0f), truck.transform.localPosition);
	}

	[Fact]
	public void AVector4FieldKeepsEveryComponentOfWhatIsTyped()
	{
		Engine.SetGUIText("0.5");
		Vector4 typed = RuntimeGUILayout.Vector4Field("Tint", new Vector4(1f, 2f, 3f, 4f));
		Assert.Equal(new Vector4(1f, 2f, 3f, 0.5f), typed);
	}

	// The frame-rate module samples every half second of frames and hands each sample on; the counter and graph show and hide by command.
	[Fact]
	public void TheFrameRateIsSampledEveryHalfSecondForTheCounterAndGraph()
	{
		Debugger root = Launch();
		CLI.Execute("fps.gui show; fps.graph show");
		FPS fps = ModuleManager.GetModule<FPS>();
		List<float> samples = new List<float>();
		fps.Sample += samples.Add;

		Engine.Run(21, 0.025f);

		Assert.Single(samples);
		Assert.Equal(40f, fps.Fps, 0.5f);
		Assert.NotNull(root.GetComponent<GUIFPS>());
		CLI.Execute("fps.graph hide");
		Assert.Null(root.GetComponent<GUIFPSGraph>());
	}
}
