/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: a drag. Began once a finger has moved past the threshold, Changed on each later move,
 * Ended when it lifts; Failed if it lifts without having moved.
 */
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
	public class PanGesture : Gesture
	{
		public event EventHandler<EventArgs> PanStarted;
		public event EventHandler<EventArgs> Panned;
		public event EventHandler<EventArgs> PanCompleted;

		private Vector3 worldDeltaPosition;

		/// <summary>
		/// World movement of the last step (z = 0): since the touch started on Began, since the
		/// previous frame on Changed, zero otherwise.
		/// </summary>
		public Vector3 WorldDeltaPosition
		{
			get { return worldDeltaPosition; }
		}

		protected override void OnDisable()
		{
			worldDeltaPosition = Vector3.zero;
			base.OnDisable();
		}

		internal override void TouchMoved(TouchPoint touch)
		{
			if (State == GestureState.Possible)
			{
				if (!touch.Moved)
					return;
				worldDeltaPosition = worldDelta(touch.StartPosition, touch.Position);
				setState(GestureState.Began);
				raise(PanStarted);
			}
			else if (State == GestureState.Began || State == GestureState.Changed)
			{
				worldDeltaPosition = worldDelta(touch.PreviousPosition, touch.Position);
				setState(GestureState.Changed);
				raise(Panned);
			}
		}

		internal override void TouchEnded(TouchPoint touch)
		{
			if (TouchCount != 1)
				return;
			worldDeltaPosition = Vector3.zero;
			if (State == GestureState.Began || State == GestureState.Changed)
			{
				setState(GestureState.Ended);
				raise(PanCompleted);
			}
			else
				setState(GestureState.Failed);
		}

		internal override void TouchCancelled(TouchPoint touch)
		{
			if (TouchCount != 1)
				return;
			worldDeltaPosition = Vector3.zero;
			if (State == GestureState.Began || State == GestureState.Changed)
				setState(GestureState.Cancelled);
			else
				setState(GestureState.Failed);
		}

		private static Vector3 worldDelta(Vector2 from, Vector2 to)
		{
			Camera cam = Camera.main;
			if (cam == null)
				return Vector3.zero;
			Vector3 delta = cam.ScreenToWorldPoint(to) - cam.ScreenToWorldPoint(from);
			delta.z = 0f;
			return delta;
		}
	}
}
