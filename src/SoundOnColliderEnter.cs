/*
 * Plays the sound of the object's AudioSource when it hits something. Rangement (when it stores
 * the object) and CharacterAnimationManager (when a character takes it) call it with a null
 * collision to play the same sound.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundOnColliderEnter : MonoBehaviour
{
	public void OnCollisionEnter2D(Collision2D coll)
	{
		audio.Play();
	}
}
