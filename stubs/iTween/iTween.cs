// Small working replacement of the iTween tweening library, so the game's scripts run outside
// Unity: RotateTo and MoveTo along a path move the object over time in the player loop, linearly.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none }

	Vector3[] path;
	Vector3 fromAngles, toAngles;
	bool rotate;
	float time, delay, elapsed;

	/// <summary>The arguments of MoveTo as name, value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Turns the object to these Euler angles, each the short way round, over time seconds.</summary>
	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.rotate = true;
		tween.fromAngles = target.transform.eulerAngles;
		tween.toAngles = tween.fromAngles + new Vector3(Mathf.DeltaAngle(tween.fromAngles.x, rotation.x), Mathf.DeltaAngle(tween.fromAngles.y, rotation.y), Mathf.DeltaAngle(tween.fromAngles.z, rotation.z));
		tween.time = time;
	}

	/// <summary>Moves the object along "path" (world points) in "time" seconds after "delay".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])args["path"];
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		if (rotate)
			transform.eulerAngles = Vector3.Lerp(fromAngles, toAngles, t);
		else
			transform.position = PointOnPath(t);
		if (t >= 1f)
			Destroy(this);
	}

	/// <summary>The point at fraction t of the path's length.</summary>
	Vector3 PointOnPath(float t)
	{
		float length = 0;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
		float left = t * length;
		for (int i = 1; i < path.Length; i++)
		{
			float segment = Vector3.Distance(path[i - 1], path[i]);
			if (left <= segment && segment > 0)
				return Vector3.Lerp(path[i - 1], path[i], left / segment);
			left -= segment;
		}
		return path[path.Length - 1];
	}
}
