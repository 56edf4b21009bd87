// Stand-in for the Unity 4 engine (UnityEngine), so the game's scripts run outside Unity: Object
// (null semantics of destroyed objects, Instantiate as a deep copy, deferred Destroy, Find...) and
// the attributes the scripts carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[SerializeField] string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] internal bool m_Made;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		/// <summary>As in Unity, negative for an object made during the game (Instantiate), positive for one loaded.</summary>
		public int GetInstanceID() { int id = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); return m_Made ? -id : id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (IsNull(a) && IsNull(b)) return true;
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_Destroyed); }
		/// <summary>
		/// The ID behind this hash comes from RuntimeHelpers.GetHashCode, which need not be unique
		/// among live objects, whereas Unity's instance IDs are unique.
		/// </summary>
		public override int GetHashCode() { return GetInstanceID(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) World.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).Cast<Object>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in World.scene.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	/// <summary>
	/// Instantiate: copies the hierarchy with fresh components, given the fields Unity serializes,
	/// references inside the copy pointed at the copies.
	/// </summary>
	static class Cloner
	{
		public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(srcGo, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			clone.name = srcGo.name + "(Clone)";
			clone.transform.localPosition = position ?? srcGo.transform.position;
			clone.transform.localRotation = rotation ?? srcGo.transform.rotation;
			foreach (var p in pairs)
				if (p.Value is Transform) World.scene.Add(p.Value.gameObject);
			if (clone.activeSelf) World.Activate(clone);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_Made = true;
			map[src] = go;
			go.layer = src.layer;
			go.tag = src.tag;
			go.m_Active = src.m_Active;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			pairs.Add(new KeyValuePair<Component, Component>(st, t));
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.m_Children) CloneTree(child.gameObject, t, map, pairs);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result)) return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (!Serializable(f.FieldType)) continue;
					list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		/// <summary>
		/// What Unity's serializer gives a new component: empty strings, arrays and lists, and
		/// serializable classes, where the script leaves its fields null.
		/// </summary>
		internal static void InitFields(object target)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
				object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
				f.SetValue(target, v);
				if (!(v is string) && !(v is IEnumerable)) InitFields(v);
			}
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (v is Object)
			{
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			if (t.IsPrimitive || t.IsEnum || v is string || t.Assembly == typeof(Object).Assembly) return v;
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) n.Add(CopyValue(o, map));
				return n;
			}
			object copy = Activator.CreateInstance(t, true);
			CopyFields(v, copy, map);
			return copy;
		}
	}

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The tooltip text is dropped here, while Unity's attribute keeps it in its tooltip field.
	/// </summary>
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	/// <summary>
	/// The bounds are dropped here, while Unity's attribute keeps them in its min and max fields.
	/// </summary>
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
