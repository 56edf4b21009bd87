/*
 * Plays clip on touch through the object's AudioSource with a random pitch between 0.8 and 1.2.
 * When there is no AudioSource, it falls back to an AudioBank.
 */
using UnityEngine;

public class PlayAudioTouch : Touchable
{
	[HideInInspector]
	public AudioClip clip;

	protected AudioSource	pAudio;
	protected AudioBank		pBank;

	// Use this for initialization
	public void Start () 
	{
		pAudio	= GetComponent<AudioSource>();
		pBank	= GetComponent<AudioBank>();
	}
	
	public override void OnTouch(){
		if(pAudio != null) {
			pAudio.clip = clip;
			audio.pitch = Random.Range(0.8f, 1.2f);
			pAudio.Play();
		}
		else if(pBank != null)
			pBank.PlayAudioClip(clip);
	}

}
