/*
 * Plays the sounds list through this object's AudioSource, in order or at random. With autostart,
 * Update fires PlaySound after a pause of delay seconds plus the length of the current clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayAudio : MonoBehaviour {

	[Tooltip("Liste des clips audio a jouer dans l'ordre (sauf si aléatoire est coché)")]
	public List<AudioClip> sounds = new List<AudioClip>();
	[Tooltip("Délai entre chaque son")]
	public float delay = 1;
	[Tooltip("Autostart : le son se lance automatiquement au bout de Delay secondes")]
	public bool autostart;
	[Tooltip("Joue les sons dans un ordre aléatoire")]
	public bool random;

	public AudioBank pbank;

	private float t;
	private int seq;

	private AudioSource audiosource;
	
	void Start ()
	{
		audiosource = gameObject.GetComponent<AudioSource>();
		if(audiosource == null) audiosource = gameObject.AddComponent<AudioSource>();

	}

	void Update ()
	{
		if (autostart)
		{
			t += Time.deltaTime;
			// Example: a delay of 1 and a 3-second current clip give 4 seconds between starts.
			// With no clip yet, the first sound comes after delay alone.
			if(t > delay + (audiosource.clip==null?0:audiosource.clip.length))
			{
				PlaySound();
				t = 0;
			}
		}
	}

	void PlaySound()
	{
		if(pbank != null) pbank.PlayAudioClip(sounds[seq]);
		if (!random)
		{
			audiosource.clip = sounds[seq];
			seq++;
			if(seq >= sounds.Count)
			{
				seq = 0;
			}
		}
		else 
		{
			// The integer Random.Range excludes its upper bound, so any index from 0 to Count-1
			// can be chosen.
			audiosource.clip = sounds[Random.Range(0, sounds.Count)];
		}
		audiosource.Play();
	}
}
