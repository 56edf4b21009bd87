/*
 * Plays the clips it is given through the object's AudioSource (audio), so a caller may still set
 * volume, loop or pitch on audio right after. An object that TouchCafe gave a bank may have no
 * source yet: one is added on the first clip. With computeVolume, each clip's volume follows the
 * object's distance in x from the camera: full in the middle of the screen, half at its edge and
 * silent a screen width away, so a sound out of view in the village is not heard over the rest.
 */
using UnityEngine;

public class AudioBank : MonoBehaviour
{
	[Tooltip("Volume selon la distance à la caméra")]
	public bool computeVolume = true;

	/// <summary>
	/// Plays clip once; a looping sound on the same source is replaced.
	/// </summary>
	public void PlayAudioClip(AudioClip clip)
	{
		Play(clip, false);
	}

	/// <summary>
	/// Plays clip over and over until StopAudioLoop.
	/// </summary>
	public void PlayAudioClipLooping(AudioClip clip)
	{
		Play(clip, true);
	}

	public void StopAudioLoop()
	{
		audio.Stop();
		audio.loop = false;
	}

	private void Play(AudioClip clip, bool loop)
	{
		if (audio == null)
			gameObject.AddComponent<AudioSource>();

		audio.clip = clip;
		audio.loop = loop;
		if (computeVolume)
		{
			// Half the screen width is orthographicSize * aspect, so the divisor is a full screen
			// width: an object 3 units away on a 12 unit wide screen plays at 0.75.
			float distance = Mathf.Abs(transform.position.x - Camera.main.transform.position.x);
			audio.volume = 1f - Mathf.Min(1f, distance / (Camera.main.orthographicSize * 2f * Camera.main.aspect));
		}
		audio.Play();
	}
}
