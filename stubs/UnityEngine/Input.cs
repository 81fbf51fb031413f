// Stand-in for UnityEngine.Input (Unity 4 API): returns what the host set through Engine (keys, buttons, axes, mouse, touches, acceleration).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysBefore = new HashSet<KeyCode>();
		static readonly HashSet<string> s_buttons = new HashSet<string>(), s_buttonsBefore = new HashSet<string>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static HashSet<KeyCode> s_frameKeys = new HashSet<KeyCode>(), s_frameKeysBefore = new HashSet<KeyCode>();
		static HashSet<string> s_frameButtons = new HashSet<string>();
		internal static Vector3 s_mousePosition;
		internal static Touch[] s_touches = new Touch[0];
		internal static Vector3 s_acceleration;

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static Vector3 acceleration { get { return s_acceleration; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static bool anyKey { get { return s_frameKeys.Count > 0 || s_frameButtons.Count > 0; } }

		public static Touch GetTouch(int index) { return s_touches[index]; }

		public static bool GetKey(KeyCode key) { return s_frameKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_frameKeys.Contains(key) && !s_frameKeysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_frameKeys.Contains(key) && s_frameKeysBefore.Contains(key); }

		public static bool GetButton(string name) { return s_frameButtons.Contains(name); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxis(string name) { float v; return s_axes.TryGetValue(name, out v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return Mathf.Sign(GetAxis(name)) * Mathf.Ceil(Mathf.Abs(GetAxis(name))); }
		public static void ResetInputAxes() { s_axes.Clear(); }

		internal static void SetKey(KeyCode key, bool down) { if (down) s_keys.Add(key); else s_keys.Remove(key); }
		internal static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
		internal static void SetButton(string name, bool down) { if (down) s_buttons.Add(name); else s_buttons.Remove(name); }
		internal static void SetAxis(string name, float value) { s_axes[name] = value; }

		internal static void BeginFrame()
		{
			s_frameKeys = new HashSet<KeyCode>(s_keys);
			s_frameButtons = new HashSet<string>(s_buttons);
		}

		internal static void EndFrame()
		{
			s_frameKeysBefore = s_frameKeys;
		}

		internal static void Reset()
		{
			s_keys.Clear(); s_buttons.Clear(); s_axes.Clear();
			s_frameKeys = new HashSet<KeyCode>(); s_frameKeysBefore = new HashSet<KeyCode>();
			s_frameButtons = new HashSet<string>();
			s_mousePosition = Vector3.zero;
			s_touches = new Touch[0];
			s_acceleration = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		BackQuote = 96, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
