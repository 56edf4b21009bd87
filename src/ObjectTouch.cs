/*
 * Touch reaction of an object: each press plays the sound of its AudioSource. SnowmanParts turns
 * it off on the two snowballs once they have become the snowman.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ObjectTouch : Touchable
{
	public override void OnTouch()
	{
		audio.Play();
	}
}
