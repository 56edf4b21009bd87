/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: the touch manager. It is made on its own GameObject the first time a gesture is enabled,
 * reads the frame's touches from Input in Update and drives the gestures under each finger.
 */
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Hit;

namespace TouchScript
{
	internal sealed class TouchManager : MonoBehaviour
	{
		/// <summary>Distance in screen pixels a finger must go from its start to count as moving.</summary>
		internal const float MoveThreshold = 10f;

		private static TouchManager instance;

		private readonly Dictionary<int, TouchPoint> touches = new Dictionary<int, TouchPoint>();

		/// <summary>Makes the manager unless one is alive (a destroyed one compares equal to null).</summary>
		internal static void EnsureInstance()
		{
			if (instance == null)
				instance = new GameObject("TouchManager").AddComponent<TouchManager>();
		}

		private void Awake()
		{
			if (instance == null)
				instance = this;
		}

		private void Update()
		{
			List<int> seen = new List<int>();
			int count = Input.touchCount;
			for (int i = 0; i < count; i++)
			{
				Touch touch = Input.GetTouch(i);
				seen.Add(touch.fingerId);
				TouchPoint point;
				touches.TryGetValue(touch.fingerId, out point);
				switch (touch.phase)
				{
					case TouchPhase.Began:
						if (point != null)
							finish(point, true);
						begin(touch);
						break;
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						if (point != null)
							move(point, touch.position);
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						if (point != null)
						{
							move(point, touch.position);
							finish(point, touch.phase == TouchPhase.Canceled);
						}
						break;
				}
			}

			// A finger that vanished without an Ended frame is cancelled.
			List<TouchPoint> lost = new List<TouchPoint>();
			foreach (TouchPoint point in touches.Values)
				if (!seen.Contains(point.Id))
					lost.Add(point);
			foreach (TouchPoint point in lost)
				finish(point, true);
		}

		/// <summary>
		/// Captures the enabled gestures on the object under the finger and on its parents, then
		/// gives them the touch.
		/// </summary>
		private void begin(Touch touch)
		{
			TouchPoint point = new TouchPoint(touch.fingerId, touch.position, Time.time);
			touches[touch.fingerId] = point;

			for (Transform t = ScreenHit.GetTarget(touch.position); t != null; t = t.parent)
			{
				foreach (Gesture gesture in t.gameObject.GetComponents<Gesture>())
					if (gesture.enabled && gesture.gameObject.activeInHierarchy)
						point.Gestures.Add(gesture);
			}

			// A handler of an earlier gesture may switch off a later one.
			foreach (Gesture gesture in point.Gestures)
				if (gesture != null && gesture.enabled && gesture.gameObject.activeInHierarchy)
					gesture.BeginTouch(point);
		}

		private void move(TouchPoint point, Vector2 position)
		{
			if (position == point.Position)
				return;
			point.PreviousPosition = point.Position;
			point.Position = position;
			if ((position - point.StartPosition).magnitude > MoveThreshold)
				point.Moved = true;

			foreach (Gesture gesture in point.Gestures)
				if (gesture != null && gesture.HasTouch(point))
					gesture.MoveTouch(point);
		}

		private void finish(TouchPoint point, bool cancelled)
		{
			touches.Remove(point.Id);
			foreach (Gesture gesture in point.Gestures)
				if (gesture != null && gesture.HasTouch(point))
					gesture.EndTouch(point, cancelled);
		}
	}
}
