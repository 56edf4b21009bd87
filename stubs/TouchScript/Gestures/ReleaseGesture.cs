/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: recognized when the last finger that went down on the object lifts.
 */
using System;

namespace TouchScript.Gestures
{
	public class ReleaseGesture : Gesture
	{
		/// <summary>Raised with ScreenPosition at the place the touch ended.</summary>
		public event EventHandler<EventArgs> Released;

		internal override void TouchEnded(TouchPoint touch)
		{
			if (TouchCount != 1)
				return;
			setState(GestureState.Recognized);
			raise(Released);
		}
	}
}
