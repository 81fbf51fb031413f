// Host side of the Unity stand-in: plays Unity's part for the start, the tests and the examples.
// Step runs one frame in Unity's order (Start, FixedUpdate, Update, Invoke, coroutines, animation, LateUpdate, OnGUI, end of frame,
// destruction, level loads); Reset clears every object and the engine's static state; the setters feed what Unity reads from devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<PendingLevel> s_pendingLevels = new List<PendingLevel>();
		static readonly HashSet<GameObject> s_destroying = new HashSet<GameObject>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static bool s_endOfFrame;
		static bool s_launched;
		static double s_fixedAccumulator;

		/// <summary>What each level holds: the host builds a level's objects here when Unity would load its scene.</summary>
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();

		/// <summary>The assembly holding the scripts, which Unity names Assembly-CSharp: Assembly.Load("Assembly-CSharp") finds it.</summary>
		public static string ScriptsAssembly = "Game";

		static Engine()
		{
			AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => new AssemblyName(args.Name).Name == "Assembly-CSharp" ? Assembly.Load(ScriptsAssembly) : null;
		}

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float rate; }
		class PendingLevel { public string name; public bool additive; public AsyncOperation op; public int frame; }

		// ---------------------------------------------------------------- frame loop

		public static void Run(int frames, float dt = 0.02f)
		{
			for (int i = 0; i < frames; i++) Step(dt);
		}

		public static void Step(float dt = 0.02f)
		{
			Time.BeginFrame(dt);
			Input.BeginFrame();
			RunStarts();

			s_fixedAccumulator += Time.deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.s_inFixedUpdate = true;
				Time.s_fixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				ResumeCoroutines(co => co.m_wait is WaitForFixedUpdate);
				Time.s_inFixedUpdate = false;
			}

			CallAll("Update");
			RunInvokes();
			ResumeCoroutines(IsReady);
			foreach (Component c in AllComponents()) if (c is ITicking && (!(c is Behaviour) || ((Behaviour)c).enabled)) ((ITicking)c).Tick(Time.deltaTime);
			CallAll("LateUpdate");
			CallAll("OnGUI");

			s_endOfFrame = true;
			ResumeCoroutines(co => co.m_wait is WaitForEndOfFrame);
			s_endOfFrame = false;

			ProcessDestroyQueue();
			ProcessLevels();
			Input.EndFrame();
		}

		/// <summary>Destroys every object, as quitting the player would, and clears the engine's static state.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) DestroyNow(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_pendingLevels.Clear();
			Levels.Clear();
			s_fixedAccumulator = 0;
			s_launched = false;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			QualitySettings.Reset();
			Screen.Reset();
			SystemInfo.Reset();
			Random.Reset();
			GUI.Reset();
			Physics.Reset();
		}

		/// <summary>Makes an object an asset (a prefab): out of the scene, no messages, found by no Find; Instantiate copies it.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.m_isAsset = true;
				s_objects.Remove(t.gameObject);
				foreach (Component c in t.gameObject.m_components) if (c is MonoBehaviour) s_behaviours.Remove((MonoBehaviour)c);
			}
			return go;
		}

		// ---------------------------------------------------------------- input the host feeds

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetButton(string name, bool down) { Input.SetButton(name, down); }
		public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }
		public static void SetMousePosition(Vector3 position) { Input.s_mousePosition = position; }
		public static void SetMouseButton(int button, bool down) { Input.SetMouseButton(button, down); }
		public static void SetTouches(params Touch[] touches) { Input.s_touches = touches; }
		public static void SetAcceleration(Vector3 acceleration) { Input.s_acceleration = acceleration; }
		public static void SetScreenSize(int width, int height) { Screen.s_width = width; Screen.s_height = height; }
		public static void SetDeviceModel(string model) { SystemInfo.s_deviceModel = model; }
		/// <summary>The next GUI/GUILayout button, toggle or grid cell showing this text reports one click.</summary>
		public static void SetGUIClick(string buttonText) { GUI.s_click = buttonText; }
		/// <summary>The next GUI/GUILayout text field returns this text once, as if typed.</summary>
		public static void SetGUIText(string text) { GUI.s_text = text; }
		/// <summary>Event.current from now on (null: a Repaint event).</summary>
		public static void SetGUIEvent(Event e) { Event.s_current = e; }

		// ---------------------------------------------------------------- objects

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static List<GameObject> SceneObjects() { return new List<GameObject>(s_objects); }

		static List<Component> AllComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in s_objects) if (go.activeInHierarchy) list.AddRange(go.m_components);
			return list;
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> list = new List<Object>();
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				foreach (GameObject go in s_objects) if (go.activeInHierarchy) list.Add(go);
				if (type == typeof(GameObject)) return list;
			}
			foreach (Component c in AllComponents()) if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list;
		}

		internal static T[] Cast<T>(Component[] all) where T : Component
		{
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}

		internal static bool PathMatches(Transform t, string path)
		{
			string[] parts = path.Trim('/').Split('/');
			for (int i = parts.Length - 1; i >= 0; i--, t = t.m_parent)
			{
				if (t == null || t.name != parts[i]) return false;
			}
			return !path.StartsWith("/") || t == null;
		}

		internal static Component AddComponent(GameObject go, Type type, bool awake)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t, awake);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (!go.m_isAsset) s_behaviours.Add(mb);
				if (awake && go.activeInHierarchy) Awaken(mb);
			}
			return c;
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed || go.m_isAsset) continue;
				if (active) Awaken(mb);
				else if (mb.m_awoken)
				{
					if (mb.m_enabled) Call(mb, "OnDisable");
					StopCoroutines(mb, co => true);
				}
			}
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf) ActiveChanged(child.gameObject, active);
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			if (enabled) Awaken(mb);
			else if (mb.m_awoken) Call(mb, "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay <= 0f && s_destroyQueue.Exists(p => ReferenceEquals(p.Key, obj))) return;
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroyQueue()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<KeyValuePair<Object, float>> due = s_destroyQueue.FindAll(p => p.Value <= Time.time);
				if (due.Count == 0) return;
				s_destroyQueue.RemoveAll(p => p.Value <= Time.time);
				foreach (KeyValuePair<Object, float> p in due) if (!p.Key.m_destroyed) DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (s_destroying.Contains(go)) return;
				// As in Unity: OnDisable for every behaviour of the hierarchy, then OnDestroy for each, while all still answer.
				List<GameObject> hierarchy = new List<GameObject>();
				CollectHierarchy(go, hierarchy);
				List<GameObject> active = hierarchy.FindAll(g => g.activeInHierarchy);
				foreach (GameObject g in hierarchy) s_destroying.Add(g);
				foreach (GameObject g in active) foreach (Component c in g.m_components.ToArray()) DisableComponent(c);
				foreach (GameObject g in hierarchy) foreach (Component c in g.m_components.ToArray()) TearDownComponent(c);
				foreach (GameObject g in hierarchy)
				{
					foreach (Component c in g.m_components) if (!(c is Transform)) c.m_destroyed = true;
					Transform t = g.transform;
					if (t.m_parent != null) t.m_parent.m_children.Remove(t);
					t.m_parent = null;
					s_objects.Remove(g);
					t.m_destroyed = true;
					g.m_destroyed = true;
					s_destroying.Remove(g);
				}
			}
			else if (comp != null)
			{
				if (s_destroying.Contains(comp.gameObject)) return;
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		static void CollectHierarchy(GameObject go, List<GameObject> hierarchy)
		{
			hierarchy.Add(go);
			foreach (Transform child in go.transform.m_children.ToArray()) CollectHierarchy(child.gameObject, hierarchy);
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.m_destroyed) return;
			if (active) DisableComponent(c);
			TearDownComponent(c);
			if (!(c is Transform)) c.m_destroyed = true;
		}

		static void DisableComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.m_destroyed && mb.m_awoken && mb.m_enabled) Call(mb, "OnDisable");
		}

		static void TearDownComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_destroyed) return;
			if (mb.m_awoken) Call(mb, "OnDestroy");
			StopCoroutines(mb, co => true);
			s_invokes.RemoveAll(i => i.owner == mb);
			s_behaviours.Remove(mb);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object copy = original is IDeepCopy ? ((IDeepCopy)original).DeepCopy() : (Object)CloneMemberwise(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneHierarchy(srcGo, null, map);
			root.name = srcGo.name + "(Clone)";
			root.m_activeSelf = false;
			foreach (KeyValuePair<Object, Object> pair in map) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (srcGo.m_activeSelf) root.SetActive(true);
			return original is GameObject ? (Object)root : map[original];
		}

		static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			go.hideFlags = src.hideFlags;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null)
			{
				go.transform.m_parent = parent;
				parent.m_children.Add(go.transform);
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				if (copy is MonoBehaviour) s_behaviours.Add((MonoBehaviour)copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children) CloneHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		// Unity copies the serialized state: public fields and [SerializeField] ones of scripts, all state of engine components.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Namespace == "UnityEngine";
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = engineType || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true);
					if (!serialized || f.IsInitOnly && !engineType) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 8) return value;
			Object uo = value as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array src = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) copy.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in src) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (type.IsClass && type.IsSerializable && !(value is string) && !(value is Delegate))
			{
				object copy = CloneMemberwise(value);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				}
				return copy;
			}
			return value;
		}

		static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CloneMemberwise(object o) { return s_memberwiseClone.Invoke(o, null); }

		// ---------------------------------------------------------------- messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						if (found == null || m.GetParameters().Length == 0) found = m;
					}
				}
			}
			s_methods[key] = found;
			return found;
		}

		static bool Call(MonoBehaviour mb, string name) { return Invoke(mb, name, null, false); }

		// Calls a message on one behaviour; a coroutine message is started as a coroutine. Returns whether it has the method.
		static bool Invoke(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				if (!hasArg && !ps[0].HasDefaultValue)
				{
					Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
					return true;
				}
				args = new object[] { hasArg ? arg : ps[0].DefaultValue };
			}
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.gameObject.activeInHierarchy) Call(mb, name);
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (!mb.m_started && mb.m_awoken && !mb.m_destroyed && mb.m_enabled && mb.gameObject.activeInHierarchy)
				{
					mb.m_started = true;
					Call(mb, "Start");
				}
			}
		}

		static List<MonoBehaviour> Receivers(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			if (!go.activeInHierarchy) return list;
			foreach (Component c in go.m_components) if (c is MonoBehaviour && !c.m_destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		static void Deliver(List<MonoBehaviour> receivers, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour mb in receivers) if (!mb.m_destroyed) received |= Invoke(mb, name, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			Deliver(Receivers(go), name, arg, hasArg, options);
		}

		internal static void SendMessageUpwards(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			for (Transform t = go.transform; t != null; t = t.m_parent) list.AddRange(Receivers(t.gameObject));
			Deliver(list, name, arg, hasArg, options);
		}

		internal static void BroadcastMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Transform t in go.GetComponentsInChildren<Transform>(false)) list.AddRange(Receivers(t.gameObject));
			Deliver(list, name, arg, hasArg, options);
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine co = new Coroutine(owner, routine, methodName);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return co;
			}
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_wait = null;
			while (!co.m_done)
			{
				if (co.m_stack.Count == 0)
				{
					Finish(co);
					return;
				}
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.m_done) return;
				if (!more)
				{
					co.m_stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.m_stack.Push((IEnumerator)y);
					continue;
				}
				if (y is Coroutine && ((Coroutine)y).m_done) continue; // a nested coroutine that has already ended
				co.m_wait = y;
				co.m_frame = Time.frameCount;
				co.m_endOfFrame = s_endOfFrame;
				WaitForSeconds seconds = y as WaitForSeconds;
				if (seconds != null) co.m_resumeTime = Time.time + seconds.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
			foreach (Coroutine waiting in s_coroutines.ToArray())
			{
				if (waiting.m_wait == co && !waiting.m_done && !waiting.m_owner.m_destroyed) Advance(waiting);
			}
		}

		static bool IsReady(Coroutine co)
		{
			object w = co.m_wait;
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate || w is Coroutine) return false;
			if (co.m_frame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_resumeTime;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		static void ResumeCoroutines(Predicate<Coroutine> ready)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
					continue;
				}
				if (co.m_wait is WaitForEndOfFrame && co.m_endOfFrame && co.m_frame == Time.frameCount) continue;
				if (ready(co)) Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_owner == owner && match(co))
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
			}
		}

		// ---------------------------------------------------------------- Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(e) || e.time > Time.time) continue;
				if (e.owner.m_destroyed)
				{
					s_invokes.Remove(e);
					continue;
				}
				if (e.rate > 0f) e.time += e.rate;
				else s_invokes.Remove(e);
				if (e.owner.gameObject.activeInHierarchy) Invoke(e.owner, e.method, null, false);
			}
		}

		// ---------------------------------------------------------------- levels

		internal static void QueueLevel(string name, bool additive, AsyncOperation op)
		{
			s_pendingLevels.Add(new PendingLevel { name = name, additive = additive, op = op, frame = Time.frameCount });
		}

		static void ProcessLevels()
		{
			foreach (PendingLevel level in s_pendingLevels.ToArray())
			{
				if (level.op != null && level.frame >= Time.frameCount) continue;
				s_pendingLevels.Remove(level);
				LoadLevelNow(level.name, level.additive);
				if (level.op != null)
				{
					level.op.m_progress = 1f;
					level.op.m_isDone = true;
				}
			}
		}

		static void LoadLevelNow(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in s_objects.ToArray())
				{
					if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
				}
				s_destroyQueue.RemoveAll(p => p.Key.m_destroyed);
				Application.SetLoadedLevel(name);
			}
			Action build;
			if (Levels.TryGetValue(name, out build)) build();
			if (!additive)
			{
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
				{
					if (!mb.m_destroyed && mb.m_awoken && mb.gameObject.activeInHierarchy) Invoke(mb, "OnLevelWasLoaded", Application.loadedLevel, true);
				}
			}
			if (!s_launched)
			{
				s_launched = true;
				RunInitializeOnLoadMethods();
			}
		}

		// The game has loaded: Unity calls the scripts' [RuntimeInitializeOnLoadMethod] methods.
		static void RunInitializeOnLoadMethods()
		{
			foreach (Type type in Assembly.Load(ScriptsAssembly).GetTypes())
			{
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
				}
			}
		}
	}

	/// <summary>Assets whose Instantiate copies their inner state (a material's properties) rather than sharing it.</summary>
	internal interface IDeepCopy
	{
		Object DeepCopy();
	}

	/// <summary>Engine components that advance by themselves each frame (animation, navigation, audio).</summary>
	internal interface ITicking
	{
		void Tick(float deltaTime);
	}
}
