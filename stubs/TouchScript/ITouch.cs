/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: a touch as gestures see it, and the manager's record of one finger.
 */
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;

namespace TouchScript
{
	/// <summary>A finger on the screen.</summary>
	public interface ITouch
	{
		/// <summary>Current position, in screen pixels.</summary>
		Vector2 Position { get; }
	}

	/// <summary>What the touch manager knows of one finger, from its first frame down to its end.</summary>
	internal sealed class TouchPoint : ITouch
	{
		public TouchPoint(int id, Vector2 position, float startTime)
		{
			Id = id;
			Position = position;
			StartPosition = position;
			PreviousPosition = position;
			StartTime = startTime;
			Gestures = new List<Gesture>();
		}

		public int Id { get; private set; }
		public Vector2 Position { get; set; }
		public Vector2 StartPosition { get; private set; }
		/// <summary>Position before the last change.</summary>
		public Vector2 PreviousPosition { get; set; }
		/// <summary>Time.time of the first frame down.</summary>
		public float StartTime { get; private set; }
		/// <summary>True once the finger has gone further than TouchManager.MoveThreshold from its start.</summary>
		public bool Moved { get; set; }
		/// <summary>Gestures under the finger when it went down, captured for the touch's whole life.</summary>
		public List<Gesture> Gestures { get; private set; }
	}
}
