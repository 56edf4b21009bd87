// Stand-in for the Unity 4 engine (UnityEngine), so the game's scripts run outside Unity: nothing is
// drawn or heard. Renderers, materials, the orthographic camera, the Animator (no controller),
// AudioSource, ParticleSystem and TextMesh keep what the scripts set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }
	public class Texture2D : Texture
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Copies no pixels in this stub, so the texture stays as it was made, unlike Unity, which
		/// reads the screen's pixels into it.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		/// <summary>
		/// Does nothing here, whereas Unity's Apply uploads the changed pixels to the graphics
		/// card.
		/// </summary>
		public void Apply() { }
	}
	public class Sprite : Object
	{
		[SerializeField] Texture2D m_Texture;
		[SerializeField] Rect m_Rect;
		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		/// <summary>
		/// The pivot argument is ignored in this stub, unlike Unity, which keeps it on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { m_Texture = texture, m_Rect = rect }; }
	}
	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name in this stub, unlike Unity, which returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Keeps its colour, named floats, colours and textures.</summary>
	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			values = new Dictionary<string, object>(source.values);
			name = source.name;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color value) { values[name] = value; }
		public Color GetColor(string name) { object v; return values.TryGetValue(name, out v) ? (Color)v : Color.white; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { object v; return values.TryGetValue(name, out v) ? (float)v : 0f; }
		public void SetTexture(string name, Texture value) { values[name] = value; }
		public Texture GetTexture(string name) { object v; return values.TryGetValue(name, out v) ? (Texture)v : null; }
	}

	public class Renderer : Component
	{
		static readonly Material defaultMaterial = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
		[SerializeField] Material[] m_Materials = { defaultMaterial };
		[NonSerialized] bool m_OwnMaterials;
		[SerializeField] bool m_Enabled = true;
		[SerializeField] string m_SortingLayerName = "Default";
		public int sortingOrder;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public string sortingLayerName
		{
			get { return m_SortingLayerName; }
			set
			{
				if (LayerMask.SortingLayerID(value) < 0) Debug.LogWarning("Unknown sorting layer " + value);
				else m_SortingLayerName = value;
			}
		}
		public int sortingLayerID
		{
			get { return LayerMask.SortingLayerID(m_SortingLayerName); }
			set { m_SortingLayerName = LayerMask.SortingLayerName(value); }
		}
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new[] { value }; m_OwnMaterials = false; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_OwnMaterials = false; }
		}
		/// <summary>The renderer's own copies of the shared materials, made on first use, as in Unity.</summary>
		public Material[] materials
		{
			get
			{
				if (!m_OwnMaterials)
				{
					m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
					m_OwnMaterials = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); m_OwnMaterials = true; }
		}
		public Material material
		{
			get { return materials[0]; }
			set { m_Materials = new[] { value }; m_OwnMaterials = true; }
		}
		/// <summary>
		/// Built from the transform's position and world scale, not from the drawn sprite or mesh
		/// as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	/// <summary>Keeps emission and playing.</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		[NonSerialized] bool m_Playing;
		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	/// <summary>Orthographic only; aspect is the screen's.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		/// <summary>
		/// Read-only here and always the screen's width over height, whereas in Unity the camera's
		/// aspect can also be set.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.scene)
					if (go.tag == "MainCamera" && go.live)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward); }
	}
	public class AudioListener : Behaviour { }

	public class AudioClip : Object
	{
		[SerializeField] float m_Length;
		public float length { get { return m_Length; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
		}
	}
	/// <summary>Keeps clip, loop, volume, pitch and mute; playing lasts the clip's length unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f, pitch = 1f;
		[NonSerialized] float m_Start = -1f;
		public bool isPlaying
		{
			get { return m_Start >= 0 && (loop || clip == null || Time.time - m_Start < clip.length / Math.Abs(pitch)); }
		}
		public void Play() { m_Start = Time.time; }
		public void Stop() { m_Start = -1f; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip != null ? clip.length : 0f);
		}
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_Time;
		public bool IsName(string name) { return m_Name == name; }
		public int nameHash { get { return Animator.StringToHash(m_Name); } }
		public float normalizedTime { get { return m_Time; } }
		/// <summary>Without a controller there are no tags: a state counts as tagged with its own name.</summary>
		public bool IsTag(string tag) { return m_Name == tag; }
	}
	/// <summary>No controller: keeps its parameters and the state that Play or CrossFade set.</summary>
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] string m_State = "";
		[NonSerialized] float m_Time;
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		/// <summary>A fixed hash of the name (FNV-1a), remembered so Play can take it back.</summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			names[(int)h] = name;
			return (int)h;
		}
		T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		/// <summary>
		/// Nothing ever consumes the trigger, so it stays set, unlike Unity, where a controller
		/// transition that uses a trigger resets it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void Play(string stateName) { m_State = stateName; m_Time = 0; }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			names.TryGetValue(stateNameHash, out m_State);
			m_Time = normalizedTime;
		}
		/// <summary>
		/// Switches to the state at once and keeps the old normalized time, ignoring the duration,
		/// unlike Unity, which blends into the state over that time.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { m_State = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State, m_Time = m_Time }; }
	}
}
