// Builds scenes in code the way Unity would load them, and feeds touches through the stand-in host.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
	/// <summary>An empty scene with the main camera at (0, 0, -20), size 5 (the depths ZOrder gives run to -11).</summary>
	public static Camera New()
	{
		Host.NewScene();
		GameObject cam = Make("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -20);
		cam.SetActive(true);
		return cam.GetComponent<Camera>();
	}

	/// <summary>
	/// An inactive object with these components, so its fields can be set before SetActive(true)
	/// wakes it, as a loaded scene is.
	/// </summary>
	public static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.parent = parent.transform;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>An active object with a box collider of that size at that place.</summary>
	public static GameObject Box(string name, Vector3 position, float size, params Type[] components)
	{
		GameObject go = Make(name, null, components);
		go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		go.transform.position = position;
		go.SetActive(true);
		return go;
	}

	/// <summary>Sets a serialized field, public or private, as the scene file would.</summary>
	public static void Set(object target, string field, object value)
	{
		Field(target.GetType(), field).SetValue(target, value);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)Field(target.GetType(), field).GetValue(target);
	}

	static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null)
				return f;
		}
		throw new MissingFieldException(type.Name, name);
	}

	public static Vector2 Screen(Vector3 world)
	{
		return Camera.main.WorldToScreenPoint(world);
	}

	/// <summary>Finger down on the object and up again two frames later.</summary>
	public static void Tap(GameObject go)
	{
		Host.Touch(Screen(go.transform.position));
		Host.Run(2);
		Host.Lift();
		Host.Run(2);
	}

	/// <summary>Finger down at from, moved to to in steps frames, then lifted.</summary>
	public static void Drag(Vector3 from, Vector3 to, int steps = 10)
	{
		Host.Touch(Screen(from));
		Host.Step();
		for (int i = 1; i <= steps; i++)
		{
			Host.Touch(Screen(Vector3.Lerp(from, to, (float)i / steps)));
			Host.Step();
		}
		Host.Lift();
		Host.Run(2);
	}
}
