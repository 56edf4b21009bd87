/*
 * Toggles music on each touch. A starting touch advances to the next clip, plays it and activates
 * pArea with a dance animation built from the clip name. A stopping touch disables the source and
 * gives pArea "Static Dispatcher" before DisableSoon deactivates it two physics steps later.
 */
using UnityEngine;
using System.Collections;

public class PhonographeMusics  : Touchable {

	public AudioClip[] musics;
	public CharacterAnimationArea pArea;

	int	musicIndex;
	bool isPlayingMusic;
	AudioSource pAudio;

	// Use this for initialization
	void Start () 
	{
		pAudio			= GetComponent<AudioSource>();
		musicIndex		= 0;
	}

	public override void OnTouch()
	{
		if(!isPlayingMusic)
		{
			if(pAudio == null)
				pAudio = GetComponent<AudioSource>();

			pAudio.enabled = true;

			// The index is advanced before use, so with three clips the touches that start music
			// play indices 1, 2, 0.
			musicIndex++;

			if(musicIndex >= musics.Length)
				musicIndex = 0;

			pAudio.clip = musics[musicIndex];
			pAudio.Play();
			isPlayingMusic = true;
			pArea.animationToPlay	= GetAnimationToPlay();
			pArea.UnEquipStuff		= true;
			pArea.gameObject.SetActive(true);
		}
		else
		{
			pAudio.enabled = false;
			isPlayingMusic = false;
			pArea.animationToPlay	= "Static Dispatcher";
			pArea.UnEquipStuff		= false;
			pArea.gameObject.SetActive(true);
			StartCoroutine(DisableSoon());
		}
	}

	System.Collections.IEnumerator DisableSoon()
	{
		yield return new WaitForFixedUpdate();
		yield return	new WaitForFixedUpdate();
		pArea.gameObject.SetActive(false);
	}

	public string GetAnimationToPlay()
	{
		// Drops the first 12 characters of the clip name; a name shorter than 12 characters makes
		// Substring throw.
		return "Dance_" + pAudio.clip.name.Substring(12);
	}




}
