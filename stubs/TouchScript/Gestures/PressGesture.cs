/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: recognized as soon as a finger goes down on the object.
 */
using System;

namespace TouchScript.Gestures
{
	public class PressGesture : Gesture
	{
		public event EventHandler<EventArgs> Pressed;

		internal override void TouchBegan(TouchPoint touch)
		{
			if (TouchCount != 1)
				return;
			setState(GestureState.Recognized);
			raise(Pressed);
			resetState();
		}
	}
}
