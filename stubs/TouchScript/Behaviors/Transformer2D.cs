/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: while enabled, moves its object by the world movement of the pan gesture on it.
 */
using UnityEngine;
using TouchScript.Gestures;

namespace TouchScript.Behaviors
{
	public class Transformer2D : MonoBehaviour
	{
		private PanGesture pan;

		private void OnEnable()
		{
			pan = GetComponent<PanGesture>();
			if (pan != null)
				pan.StateChanged += panStateChanged;
		}

		private void OnDisable()
		{
			if (pan != null)
				pan.StateChanged -= panStateChanged;
			pan = null;
		}

		private void panStateChanged(object sender, GestureStateChangeEventArgs e)
		{
			if (e.State != Gesture.GestureState.Began && e.State != Gesture.GestureState.Changed)
				return;
			transform.position += ((PanGesture)sender).WorldDeltaPosition;
		}
	}
}
