/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: the one-finger pan, which here behaves exactly as PanGesture.
 */
namespace TouchScript.Gestures.Simple
{
	public class SimplePanGesture : PanGesture
	{
	}
}
