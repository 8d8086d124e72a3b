// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, messages and the host's handles.
// Engine is not Unity API: it is what the host (example/ and tests/) calls to play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Scene
		{
			public string name;
			public int buildIndex;
			public Action build;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Scene> scenes = new List<Scene>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<string> loggedLastFrame = new HashSet<string>(), loggedThisFrame = new HashSet<string>();
		static Scene pendingLoad;
		static int deferDepth;
		static bool inFrame;

		/// <summary>Exceptions that scripts threw; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>Set once Application.Quit ran: the host ends the run.</summary>
		public static bool HasQuit { get; private set; }

		/// <summary>Raised by Reset, so that the plug-in stand-ins clear their static state.</summary>
		internal static event Action resetting;

		#region Host

		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			scenes.Add(new Scene { name = name, buildIndex = buildIndex, build = build });
		}

		/// <summary>Loads a scene now, outside a frame (the run's first scene, or the host's "load").</summary>
		public static void LoadScene(string name) { Load(FindScene(name, -1)); }

		/// <summary>Marks a game object as a prefab: it and its children never run and are never found.</summary>
		public static void MakePrefab(GameObject root) { root.assetRoot = true; }

		/// <summary>Every game object in the scene, active or not, prefabs left out.</summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => !go.destroyed && !go.IsAsset).ToArray();
		}

		/// <summary>One frame: starts, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, destroys, loads.</summary>
		public static void Step()
		{
			inFrame = true;
			Time.Advance();
			RunStarts();
			if (Time.timeScale > 0)
				Broadcast("FixedUpdate");
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			GUI.drawn.Clear();
			Broadcast("OnGUI");
			Input.EndFrame();
			RunDestroys();
			if (pendingLoad != null)
				Load(pendingLoad);
			inFrame = false;
			HashSet<string> swap = loggedLastFrame;
			loggedLastFrame = loggedThisFrame;
			loggedThisFrame = swap;
			loggedThisFrame.Clear();
		}

		/// <summary>A trigger contact between two objects' colliders, as the physics engine reports it.</summary>
		public static void Contact(string phase, GameObject a, GameObject b)
		{
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			// Only the two colliders and their objects are checked. Unity also needs a Rigidbody
			// on at least one of the objects and a trigger collider before it sends OnTrigger
			// messages, and neither is looked at here.
			if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy)
			{
				Debug.Log("no contact: a collider is missing, disabled or inactive");
				return;
			}
			Send(a, "OnTrigger" + phase, cb);
			Send(b, "OnTrigger" + phase, ca);
		}

		/// <summary>The phone sends the app to the background (true) or brings it back (false).</summary>
		public static void Pause(bool paused) { SendAll("OnApplicationPause", paused); }

		/// <summary>A new start of the app: every object goes, time and input restart, saved data is read again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingAwake.Clear();
			exceptions.Clear();
			pendingLoad = null;
			deferDepth = 0;
			HasQuit = false;
			Time.Restart();
			Input.Restart();
			Application.loadedLevelName = "";
			AudioListener.volume = 1;
			AudioListener.pause = false;
			GUI.color = Color.white;
			PlayerPrefs.Forget();
			if (resetting != null)
				resetting();
		}

		#endregion

		#region Scenes

		static Scene FindScene(string name, int index)
		{
			Scene scene = scenes.FirstOrDefault(s => name != null ? s.name == name : s.buildIndex == index);
			if (scene == null)
				throw new ArgumentException("No scene registered as " + (name ?? "build index " + index));
			return scene;
		}

		internal static void RequestLoad(string name, int index) { pendingLoad = FindScene(name, index); }

		static void Load(Scene scene)
		{
			pendingLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keep)
					DestroyNow(go);
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevelName = scene.name;
			Debug.Log("Loaded scene " + scene.name);
			deferDepth++;
			scene.build();
			EndDefer();
		}

		internal static IEnumerable<GameObject> Live()
		{
			return objects.Where(go => !go.destroyed && go.activeInHierarchy && !go.IsAsset).ToArray();
		}

		#endregion

		#region Life cycle

		// A new component wakes at once, unless a scene or a clone is being built: then all wake at its end.
		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (deferDepth > 0)
				pendingAwake.Add(mb);
			else if (c.gameObject.activeInHierarchy && !c.gameObject.IsAsset)
				Awaken(mb);
		}

		static void EndDefer()
		{
			if (--deferDepth > 0)
				return;
			List<MonoBehaviour> pending = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in pending)
				if (!mb.destroyed && mb.gameObject.activeInHierarchy && !mb.gameObject.IsAsset)
					Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awakened)
				return;
			mb.awakened = true;
			behaviours.Add(mb);
			Call(mb, "Awake", null, false);
			if (mb.enabled && !mb.destroyed)
				Call(mb, "OnEnable", null, false);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			bool wasActive = go.activeInHierarchy;
			go.activeSelfField = value;
			ActivationChanged(go, wasActive);
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool active = go.activeInHierarchy;
			if (active != wasActive && !go.IsAsset)
				Activate(go, active);
		}

		static void Activate(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (!mb.awakened)
				{
					if (active && deferDepth == 0)
						Awaken(mb);
				}
				else if (mb.enabled)
				{
					if (!active)
						StopCoroutines(mb, null);
					Call(mb, active ? "OnEnable" : "OnDisable", null, false);
				}
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					Activate(child.gameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			AudioSource source = b as AudioSource;
			if (source != null && !b.enabled)
				source.Stop();
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && mb.awakened && b.gameObject.activeInHierarchy)
				Call(mb, b.enabled ? "OnEnable" : "OnDisable", null, false);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Call(mb, "Start", null, false);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Runs(mb))
					Call(mb, message, null, false);
		}

		static void SendAll(string message, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, message, value, value != null);
		}

		internal static void Quit()
		{
			SendAll("OnApplicationQuit", null);
			HasQuit = true;
			Debug.Log("Application quit");
		}

		#endregion

		#region Messages

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + "." + name + (withArgument ? "(1)" : "()");
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && (count == 0 && !withArgument || count == 1))
					{
						found = m;
						if (count == (withArgument ? 1 : 0))
							break;
					}
				}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message by name; a thrown exception is logged and kept, and the frame goes on.</summary>
		internal static object Call(MonoBehaviour mb, string name, object value, bool withArgument)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArgument);
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try
			{
				object result = m.Invoke(mb, args);
				if (name == "Start" && result is IEnumerator)
					StartCoroutine(mb, (IEnumerator)result, null);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, mb, name);
				return null;
			}
		}

		static void Report(Exception e, MonoBehaviour mb, string name)
		{
			exceptions.Add(e);
			Debug.Log("Exception in " + mb.GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
		}

		internal static int Send(GameObject go, string name, object value)
		{
			int received = 0;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && FindMethod(mb.GetType(), name, value != null) != null)
				{
					received++;
					Call(mb, name, value, value != null);
				}
			}
			return received;
		}

		#endregion

		#region Coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName, startFrame = Time.frameCount };
			if (Advance(co))
				coroutines.Add(co);
			return co;
		}

		static bool Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return false;
				}
			}
			catch (Exception e)
			{
				Report(e, co.owner, co.methodName ?? "coroutine");
				co.done = true;
				return false;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			if (wait != null)
				co.resumeAt = Time.time + wait.seconds;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				object current = co.routine.Current;
				Coroutine inner = current as Coroutine;
				WWW www = current as WWW;
				if (co.startFrame == Time.frameCount || current is WaitForSeconds && Time.time < co.resumeAt
					|| inner != null && !inner.done || www != null && !www.isDone)
					continue;
				if (!Advance(co))
					coroutines.Remove(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && (methodName == null || co.methodName == methodName))
					co.done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			invokes.Add(new Invocation { owner = owner, methodName = methodName, due = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
				if (i.owner.destroyed)
					invokes.Remove(i);
				else if (Time.time >= i.due)
				{
					invokes.Remove(i);
					Call(i.owner, i.methodName, null, false);
				}
		}

		#endregion

		#region Instantiate and Destroy

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			deferDepth++;
			GameObject clone = Clone(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			EndDefer();
			return map[original];
		}

		static GameObject Clone(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.activeSelfField = source.activeSelfField;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null)
				go.transform.SetParentKeepingLocal(parent.transform);
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(copy);
					map[c] = copy;
					Added(copy);
				}
			foreach (Transform child in source.transform)
				Clone(child.gameObject, go, map);
			return go;
		}

		// Fields that point inside the original point at the clone's parts; arrays and serializable classes are copied.
		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			if (source is Behaviour)
				((Behaviour)target).enabledField = ((Behaviour)source).enabledField;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(target, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value != null && !(value is string) && !value.GetType().IsValueType && value.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (Time.time >= d.Value)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		/// <summary>
		/// No OnDestroy message is sent here, nor in Load or Reset. Unity calls OnDestroy on the
		/// scripts it destroys that had been awake.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c != null)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awakened && mb.enabled && c.gameObject.activeInHierarchy)
						Call(mb, "OnDisable", null, false);
					c.gameObject.components.Remove(c);
				}
				obj.destroyed = true;
				return;
			}
			if (go.activeInHierarchy)
				go.SetActive(false);
			Forget(go);
			go.transform.SetParentKeepingLocal(null);
		}

		static void Forget(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform)
				Forget(child.gameObject);
		}

		#endregion

		internal static void Log(string line)
		{
			if (inFrame)
			{
				// Like the console's Collapse: a line logged again in the same or the next frame is not printed again.
				if (!loggedThisFrame.Add(line) || loggedLastFrame.Contains(line))
					return;
			}
			Console.WriteLine(line);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts this fixed time, scaled by timeScale. Unity measures the real time a
		/// frame took, so its deltaTime varies from frame to frame.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		internal static int frameCount { get; private set; }

		internal static void Advance()
		{
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}

		internal static void Restart()
		{
			timeScale = 1f;
			time = deltaTime = timeSinceLevelLoad = 0;
			frameCount = 0;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Nothing here reads this: the frame time stays FrameTime whatever it is set to, while
		/// Unity would aim for the given rate.
		/// </summary>
		public static int targetFrameRate = -1;

		// The game is built for Android: fixed, with no setting to change it.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get; internal set; } = "";

		// Both load at the end of the frame.
		public static void LoadLevel(string name) { Engine.RequestLoad(name, -1); }
		public static void LoadLevel(int index) { Engine.RequestLoad(null, index); }

		public static void Quit() { Engine.Quit(); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed default sizes that only the host changes. Unity reports the real
		/// screen's size.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The keys and touches that the host sets for the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		static bool mouseDown;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		/// <summary>
		/// Only the left button (0) is ever down here, and only in the frame after Click. Unity
		/// reports the right and middle buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static void Hold(KeyCode key)
		{
			held.Add(key);
		}

		public static void Release(KeyCode key)
		{
			held.Remove(key);
			up.Add(key);
		}

		/// <summary>The left mouse button goes down at a screen point, for one frame.</summary>
		public static void Click(float x, float y)
		{
			mouseDown = true;
			mousePosition = new Vector3(x, y, 0);
		}

		/// <summary>A finger goes down (Began), moves (Moved) or lifts (Ended) at a screen point.</summary>
		public static void SetTouch(TouchPhase phase, float x, float y)
		{
			Touch touch = new Touch { phase = phase, position = new Vector2(x, y) };
			// Only one finger is kept, in slot 0, so a second SetTouch replaces it. Unity reports
			// each finger as its own Touch.
			if (touches.Count == 0)
				touches.Add(touch);
			else
				touches[0] = touch;
			// As on a phone, the finger moves the mouse position, but presses no mouse button.
			mousePosition = new Vector3(x, y, 0);
		}

		internal static void EndFrame()
		{
			up.Clear();
			mouseDown = false;
			for (int i = touches.Count - 1; i >= 0; i--)
				if (touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled)
					touches.RemoveAt(i);
				else
					touches[i] = new Touch { phase = TouchPhase.Stationary, position = touches[i].position };
		}

		internal static void Restart()
		{
			held.Clear();
			EndFrame();
			touches.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(Convert.ToString(message)); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
	}
}
