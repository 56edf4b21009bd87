/*
 * Cycles through audioResources on each touch; with three clips, successive touches play 0, 1, 2,
 * 0.
 */
using UnityEngine;

public class PlayAudioListOnTouch : PlayAudioTouch {

	public AudioClip[] audioResources;

	int i=0;

	public override void OnTouch ()
	{
		clip = audioResources[i];
		base.OnTouch ();

		i = (i + 1) % audioResources.Length;
	}
}
