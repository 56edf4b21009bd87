/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: the base of the gesture components and the data of their StateChanged event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Gestures
{
	public class GestureStateChangeEventArgs : EventArgs
	{
		public GestureStateChangeEventArgs(Gesture.GestureState state, Gesture.GestureState previousState)
		{
			State = state;
			PreviousState = previousState;
		}

		public Gesture.GestureState State { get; private set; }
		public Gesture.GestureState PreviousState { get; private set; }
	}

	/// <summary>
	/// A gesture gets the touches that start on its object or on one of the object's children
	/// while it is enabled, until they end or it is disabled.
	/// </summary>
	public abstract class Gesture : MonoBehaviour
	{
		public enum GestureState
		{
			Possible,
			Began,
			Changed,
			Ended,
			Cancelled,
			Failed,
			Recognized
		}

		/// <summary>Raised on every state change, after State is set.</summary>
		public event EventHandler<GestureStateChangeEventArgs> StateChanged;

		private GestureState state = GestureState.Possible;
		private readonly List<ITouch> activeTouches = new List<ITouch>();

		public GestureState State
		{
			get { return state; }
		}

		public IList<ITouch> ActiveTouches
		{
			get { return activeTouches.AsReadOnly(); }
		}

		/// <summary>Mean position of the active touches in screen pixels; NaN, NaN without one.</summary>
		public Vector2 ScreenPosition
		{
			get
			{
				if (activeTouches.Count == 0)
					return new Vector2(float.NaN, float.NaN);
				Vector2 sum = Vector2.zero;
				foreach (ITouch touch in activeTouches)
					sum += touch.Position;
				return sum / activeTouches.Count;
			}
		}

		protected virtual void OnEnable()
		{
			TouchManager.EnsureInstance();
		}

		/// <summary>Drops the touches; a pan under way is cancelled.</summary>
		protected virtual void OnDisable()
		{
			activeTouches.Clear();
			if (state == GestureState.Began || state == GestureState.Changed)
				setState(GestureState.Cancelled);
			resetState();
		}

		protected void setState(GestureState newState)
		{
			GestureState previous = state;
			state = newState;
			EventHandler<GestureStateChangeEventArgs> handler = StateChanged;
			if (handler != null)
				handler(this, new GestureStateChangeEventArgs(newState, previous));
		}

		protected void resetState()
		{
			if (state != GestureState.Possible)
				setState(GestureState.Possible);
		}

		protected void raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		internal int TouchCount
		{
			get { return activeTouches.Count; }
		}

		internal bool HasTouch(TouchPoint touch)
		{
			return activeTouches.Contains(touch);
		}

		internal void BeginTouch(TouchPoint touch)
		{
			activeTouches.Add(touch);
			TouchBegan(touch);
		}

		internal void MoveTouch(TouchPoint touch)
		{
			TouchMoved(touch);
		}

		/// <summary>The touch stays in ActiveTouches while the gesture handles its end.</summary>
		internal void EndTouch(TouchPoint touch, bool cancelled)
		{
			if (cancelled)
				TouchCancelled(touch);
			else
				TouchEnded(touch);
			activeTouches.Remove(touch);
			if (activeTouches.Count == 0)
				resetState();
		}

		internal virtual void TouchBegan(TouchPoint touch)
		{
		}

		internal virtual void TouchMoved(TouchPoint touch)
		{
		}

		internal virtual void TouchEnded(TouchPoint touch)
		{
		}

		internal virtual void TouchCancelled(TouchPoint touch)
		{
		}
	}
}
