// Stand-in for the Unity 4 engine (UnityEngine), so the game's scripts run outside Unity: Time,
// Input (touches fed by the host), Screen, Application, Resources, Debug, LayerMask and GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>The loop's time, not the clock's: a fixed 0.02 s step per frame.</summary>
	public static class Time
	{
		public static float time { get { return World.frame * fixedDeltaTime; } }
		public static float deltaTime { get { return fixedDeltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}
	/// <summary>
	/// Only four keys are defined here, with the same numbers as in Unity's KeyCode, which lists
	/// every key.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }

	/// <summary>One finger, as the host sets it: Began on its first frame down, Ended on the frame after it lifts.</summary>
	public static class Input
	{
		internal static Vector2? finger;
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Vector2? last;
		static Touch[] current = new Touch[0];
		static Vector3 mouse;

		internal static void Reset()
		{
			finger = last = null;
			current = new Touch[0];
			keys.Clear();
			pendingKeys.Clear();
		}
		internal static void BeginFrame()
		{
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			if (finger.HasValue)
			{
				Vector2 p = finger.Value;
				TouchPhase phase = !last.HasValue ? TouchPhase.Began : p == last.Value ? TouchPhase.Stationary : TouchPhase.Moved;
				current = new[] { new Touch { position = p, deltaPosition = last.HasValue ? p - last.Value : Vector2.zero, phase = phase, tapCount = 1 } };
				mouse = p;
			}
			else if (last.HasValue)
				current = new[] { new Touch { position = last.Value, phase = TouchPhase.Ended, tapCount = 1 } };
			else
				current = new Touch[0];
		}
		internal static void EndFrame() { last = finger; }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonUp(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Ended; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Always 1280 by 720 pixels in this stub, while Unity gives the size of the real screen or
		/// window.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>
	/// Only six of Unity's languages are defined, under the same numbers as in Unity's
	/// SystemLanguage.
	/// </summary>
	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		/// <summary>Records the level; it is built at the end of the frame when the host registered a builder for it.</summary>
		public static void LoadLevelAdditive(string name)
		{
			Host.LoadedLevels.Add(name);
			World.levelQueue.Add(name);
		}
		public static void Quit() { World.SendToAll("OnApplicationQuit"); }
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(Host.PersistentDataPath); return Host.PersistentDataPath; }
		}
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
	}

	public class TextAsset : Object
	{
		[NonSerialized] internal byte[] m_Bytes;
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
	}

	/// <summary>Reads the files of src's Resources folder, as text assets.</summary>
	public static class Resources
	{
		/// <summary>
		/// Every file found comes back as a TextAsset in this stub, while Unity gives each asset
		/// its own type, such as a texture or a prefab.
		/// </summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			if (file == null) return null;
			return new TextAsset { name = Path.GetFileName(path), m_Bytes = File.ReadAllBytes(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message)
		{
			Host.Errors.Add(Convert.ToString(message));
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogException(Exception e)
		{
			Host.Errors.Add(e.ToString());
			Console.Error.WriteLine(e);
		}
	}

	/// <summary>The layer and sorting-layer names of the project's settings (ProjectSettings/Layers.txt).</summary>
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

		static string[] layers, sortingLayers;
		static void Read()
		{
			if (layers != null) return;
			layers = new string[32];
			var sorting = new List<string>();
			foreach (string line in File.ReadAllLines(Path.Combine(Host.SettingsFolder, "Layers.txt")))
			{
				string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 3 && parts[0] == "layer") layers[int.Parse(parts[1])] = parts[2];
				else if (parts.Length == 2 && parts[0] == "sorting") sorting.Add(parts[1]);
			}
			sortingLayers = sorting.ToArray();
		}
		public static int NameToLayer(string name)
		{
			Read();
			return Array.IndexOf(layers, name);
		}
		public static string LayerToName(int layer)
		{
			Read();
			return layer >= 0 && layer < 32 ? layers[layer] ?? "" : "";
		}
		public static int GetMask(params string[] names)
		{
			int mask = 0;
			foreach (string n in names)
			{
				int l = NameToLayer(n);
				if (l >= 0) mask |= 1 << l;
			}
			return mask;
		}
		internal static int SortingLayerID(string name)
		{
			Read();
			return Array.IndexOf(sortingLayers, name);
		}
		internal static string SortingLayerName(int id)
		{
			Read();
			return id >= 0 && id < sortingLayers.Length ? sortingLayers[id] : "";
		}
	}

	public static class Gizmos
	{
		/// <summary>
		/// The body is empty, so nothing is drawn, while Unity draws the sphere in the editor's
		/// scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	/// <summary>Immediate-mode GUI: a button is clicked when the frame's touch ends inside its rect (GUI y runs down).</summary>
	public static class GUI
	{
		internal static void BeginFrame() { Host.Labels.Clear(); }
		public static bool Button(Rect position, string text)
		{
			if (!Input.GetMouseButtonUp(0)) return false;
			Vector2 p = Input.GetTouch(0).position;
			return position.Contains(new Vector2(p.x, Screen.height - p.y));
		}
		/// <summary>
		/// The text is only recorded in Host.Labels and not drawn, while Unity draws the label on
		/// screen.
		/// </summary>
		public static void Label(Rect position, string text) { Host.Labels.Add(text); }
	}
}
