// Stand-in for UnityEngine.Event and EventType (Unity 4 API): Event.current is the event the host set through Engine.SetGUIEvent
// (a Repaint event when none was set); Use() marks it used, as Unity does.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
		DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16,
		mouseDown = 0, mouseUp = 1, mouseMove = 2, mouseDrag = 3, keyDown = 4, keyUp = 5, scrollWheel = 6, repaint = 7, layout = 8,
		dragUpdated = 9, dragPerform = 10, ignore = 11, used = 12
	}

	[System.Flags]
	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

	public sealed class Event
	{
		internal static Event s_current;

		public static Event current { get { return s_current ?? (s_current = new Event { type = EventType.Repaint }); } set { s_current = value; } }

		public EventType type;
		public KeyCode keyCode;
		public int button;
		public EventModifiers modifiers;

		public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }

		public void Use() { type = EventType.Used; }
	}
}
