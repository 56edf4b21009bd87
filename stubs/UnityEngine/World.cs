// Stand-in for the Unity 4 engine (UnityEngine), so the game's scripts run outside Unity: the one
// world state, the player loop (Awake, OnEnable, Start, FixedUpdate, physics, Update, coroutines,
// LateUpdate, OnGUI, end of frame, destroys) and the host side that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's part (not Unity API): what Unity itself does around the scripts. Start a scene,
	/// make prefabs, step frames, feed touches and keys, register level builders.
	/// </summary>
	public static class Host
	{
		/// <summary>Empties the world (nothing is sent to the objects) and restarts time at 0.</summary>
		public static void NewScene()
		{
			foreach (GameObject go in World.scene) MarkDestroyed(go);
			World.scene.Clear();
			World.startQueue.Clear();
			World.routines.Clear();
			World.destroyQueue.Clear();
			World.levelQueue.Clear();
			World.frame = 0;
			World.stamp = 0;
			Physics2D.pairs.Clear();
			Input.Reset();
			Levels.Clear();
			LoadedLevels.Clear();
			Errors.Clear();
			Labels.Clear();
			// Each new scene reseeds Random with 1, so runs repeat exactly, unlike Unity, whose
			// generator starts from a different seed on each launch.
			Random.rng = new System.Random(1);
		}
		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.components) c.m_Destroyed = true;
		}

		/// <summary>A prefab: an asset outside the scene, never sent a message; children are made with a parent.</summary>
		public static GameObject MakePrefab(string name, GameObject parent = null)
		{
			World.makingAsset = true;
			try
			{
				GameObject go = new GameObject(name, false);
				if (parent != null) go.transform.SetParent(parent.transform, false);
				return go;
			}
			finally { World.makingAsset = false; }
		}

		public static void Step() { World.Step(); }
		public static void Run(int frames) { for (int i = 0; i < frames; i++) World.Step(); }
		public static void RunSeconds(float seconds) { Run((int)Math.Ceiling(seconds / Time.fixedDeltaTime - 1e-4)); }

		/// <summary>The finger is down at this screen point from the next frame on.</summary>
		public static void Touch(Vector2 screenPosition) { Input.finger = screenPosition; }
		/// <summary>The finger is lifted from the next frame on.</summary>
		public static void Lift() { Input.finger = null; }
		/// <summary>The key is down during the next frame.</summary>
		public static void Key(KeyCode key) { Input.pendingKeys.Add(key); }

		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		/// <summary>What Application.LoadLevelAdditive built when this level is loaded.</summary>
		public static void RegisterLevel(string name, Action build) { Levels[name] = build; }
		public static readonly List<string> LoadedLevels = new List<string>();

		/// <summary>Settings of the stand-in.</summary>
		public static string PersistentDataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static SystemLanguage Language = SystemLanguage.English;
		public static string ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string SettingsFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "ProjectSettings");

		/// <summary>What Debug.LogError and the scripts' exceptions reported since the scene started.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>The GUI.Label texts of the last frame.</summary>
		public static readonly List<string> Labels = new List<string>();
	}

	static class World
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Behaviour> startQueue = new List<Behaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<string> levelQueue = new List<string>();
		internal static bool makingAsset;
		internal static int frame, stamp;

		internal static void Step()
		{
			frame++;
			Input.BeginFrame();
			RunStarts();
			stamp++;
			// FixedUpdate and the physics step run exactly once per frame in this stub, unlike
			// Unity, which runs them zero or more times a frame depending on the time that has
			// passed.
			Broadcast("FixedUpdate");
			Physics2D.Simulate();
			stamp++;
			Resume(c => c.waitingFor is WaitForFixedUpdate && c.yieldStamp < stamp);
			RunStarts();
			stamp++;
			Broadcast("Update");
			stamp++;
			Resume(c => c.yieldFrame < frame && Ready(c));
			stamp++;
			Broadcast("LateUpdate");
			stamp++;
			GUI.BeginFrame();
			// OnGUI is sent once per frame here, unlike Unity, which sends it at least twice per
			// frame (layout and repaint) and again for input events.
			Broadcast("OnGUI");
			stamp++;
			Resume(c => c.waitingFor is WaitForEndOfFrame && c.yieldStamp < stamp);
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time + 1e-4f)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			foreach (string level in levelQueue.ToArray())
			{
				levelQueue.Remove(level);
				Action build;
				// A level with no registered builder is skipped without a message, unlike Unity,
				// which logs an error for a level it cannot load.
				if (Host.Levels.TryGetValue(level, out build)) build();
			}
			Input.EndFrame();
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitingFor == null) return true;
			WaitForSeconds w = c.waitingFor as WaitForSeconds;
			if (w != null) return Time.time >= c.resumeAt - 1e-4f;
			Coroutine inner = c.waitingFor as Coroutine;
			return inner != null && inner.done;
		}

		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (!go.live) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && mb.started && !mb.m_Destroyed && go.live) yield return mb;
				}
			}
		}
		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, message, null);
		}
		internal static void SendToAll(string message)
		{
			foreach (GameObject go in scene.ToArray())
				if (go.live)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) Send((MonoBehaviour)c, message, null);
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				Behaviour[] queue = startQueue.ToArray();
				startQueue.Clear();
				foreach (Behaviour b in queue)
				{
					if (b.started || b.m_Destroyed || !b.enabled || !b.gameObject.live) continue;
					b.started = true;
					MonoBehaviour mb = b as MonoBehaviour;
					if (mb == null) continue;
					IEnumerator routine = Send(mb, "Start", null, true) as IEnumerator;
					if (routine != null) mb.StartCoroutine(routine);
				}
			}
		}

		// --- activation ---------------------------------------------------------------------

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (go.live) Awaken(c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_Active && go.live) Activate(child.gameObject);
		}
		internal static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.m_Destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour) Send((MonoBehaviour)b, "Awake", null);
			}
			if (b.enabled && !b.enableSent && b.gameObject.live) Enable(b);
		}
		internal static void Enable(Behaviour b)
		{
			b.enableSent = true;
			if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnEnable", null);
			if (!b.started) startQueue.Add(b);
		}
		internal static void Disable(Behaviour b)
		{
			if (!b.enableSent) return;
			b.enableSent = false;
			if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnDisable", null);
		}
		internal static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_Active) Deactivate(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				Disable(b);
				if (b is MonoBehaviour) StopRoutines((MonoBehaviour)b);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.live) Deactivate(go);
				DestroyTree(go);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				return;
			}
			Component c = obj as Component;
			// Destroying a Transform is ignored without a message here, unlike Unity, which logs
			// an error and leaves the component in place.
			if (c is Transform) return;
			if (c != null)
			{
				Behaviour b = c as Behaviour;
				if (b != null && c.gameObject.live) Disable(b);
				if (b is MonoBehaviour)
				{
					StopRoutines((MonoBehaviour)b);
					if (b.awoken) Send((MonoBehaviour)b, "OnDestroy", null);
				}
				c.gameObject.components.Remove(c);
			}
			obj.m_Destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopRoutines(mb);
					if (mb.awoken) Send(mb, "OnDestroy", null);
				}
				c.m_Destroyed = true;
			}
			go.m_Destroyed = true;
			scene.Remove(go);
		}

		// --- messages -----------------------------------------------------------------------

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		/// <summary>The methods of that name declared on the most derived class that has one (any access).</summary>
		static MethodInfo[] Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).ToArray();
				if (found.Length > 0) break;
			}
			return methodCache[key] = found;
		}

		/// <summary>Calls the message on the behaviour; an exception is logged, as Unity does.</summary>
		internal static bool Send(MonoBehaviour mb, string name, object arg) { return Send(mb, name, arg, false) != null; }
		internal static object Send(MonoBehaviour mb, string name, object arg, bool wantResult)
		{
			foreach (MethodInfo m in Find(mb.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) continue;
				try
				{
					object result = m.Invoke(mb, ps.Length == 1 ? new[] { arg } : null);
					return wantResult ? result ?? mb : mb;
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
					return mb;
				}
			}
			return null;
		}

		// --- coroutines ---------------------------------------------------------------------

		internal static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.done)
			{
				c.done = true;
				routines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			if (y is IEnumerator) y = c.owner.StartCoroutine((IEnumerator)y);
			c.waitingFor = y is YieldInstruction ? y : null;
			c.yieldFrame = frame;
			c.yieldStamp = stamp;
			if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
		}
		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) { routines.Remove(c); continue; }
				if (ready(c)) Advance(c);
			}
		}
		internal static void StopRoutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in routines.ToArray())
				if (c.owner == (object)mb) { c.done = true; routines.Remove(c); }
		}
	}
}
