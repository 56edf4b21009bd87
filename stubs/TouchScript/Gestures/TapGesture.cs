/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: recognized when a finger lifts soon after going down, without having moved.
 */
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
	public class TapGesture : Gesture
	{
		/// <summary>Longest touch, in seconds of game time, that still counts as a tap.</summary>
		private const float maxDuration = 0.5f;

		public event EventHandler<EventArgs> Tapped;

		[SerializeField]
		private int numberOfTapsRequired = 1;

		/// <summary>Kept for the callers, which count the taps themselves; Tapped is raised on each tap.</summary>
		public int NumberOfTapsRequired
		{
			get { return numberOfTapsRequired; }
			set { numberOfTapsRequired = Mathf.Max(1, value); }
		}

		internal override void TouchEnded(TouchPoint touch)
		{
			if (TouchCount != 1)
				return;
			if (!touch.Moved && Time.time - touch.StartTime <= maxDuration)
			{
				setState(GestureState.Recognized);
				raise(Tapped);
			}
			else
				setState(GestureState.Failed);
		}

		internal override void TouchCancelled(TouchPoint touch)
		{
			if (TouchCount == 1)
				setState(GestureState.Failed);
		}
	}
}
