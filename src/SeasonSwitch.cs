/*
 * Changes an object to match the current season from GSeason, with which it registers on enable.
 * Each season's EffectBySeason entry works in one of two modes. With pNewGameObject false it swaps
 * which season object is active and hides the previous season's one. Otherwise it changes this
 * object itself: its active state, sprite colour, sprite and audio clip. lastSeason records what
 * was last applied, so applying the same season again does nothing.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SeasonSwitch : MonoBehaviour {

	public EffectBySeason[] seasonEffect;

	private GSeason.ESeason lastSeason = GSeason.ESeason.Autumn;

	void OnEnable()
	{
		GSeason.Instance.ReferenceObject (this);
		//we want to force lastSeason to not be the actual one
		if (lastSeason == GSeason.Instance.CurrentSeason) {
			// Makes lastSeason differ from the current season so the ApplySeason call below is not
			// skipped. The length check in ApplySeason covers a value past the array end.
			lastSeason = lastSeason + 1;
		}

		if (seasonEffect == null)
			return;
		// Expects at least four entries, one per season, indexed by the enum value. In swap mode
		// every season object starts hidden.
		for (int i = 0; i < 4; i++) {
						if (seasonEffect [i].pNewGameObject == false && seasonEffect [i].switchGameObject != null)
								seasonEffect [i].switchGameObject.SetActive (false);
				}

		ApplySeason (GSeason.Instance.CurrentSeason);
	}

	public void ApplySeason(GSeason.ESeason nSeason)
	{
		if (nSeason != lastSeason) {
						EffectBySeason currentEffect = seasonEffect [(int)nSeason];
						if (currentEffect.pNewGameObject == false) {
								if (seasonEffect.Length > (int)lastSeason &&
										seasonEffect [(int)lastSeason].switchGameObject != null) { 
										seasonEffect [(int)lastSeason].switchGameObject.SetActive (false);
										// Characters held by the outgoing object's
										// CharacterInteraction children are released.
										CharacterInteraction[] childInteraction = seasonEffect [(int)lastSeason].switchGameObject.transform.GetComponentsInChildren<CharacterInteraction> (true);
					if(childInteraction != null)
					{
						for(int i = 0; i < childInteraction.Length; i ++)
						{
							if(childInteraction[i].IsContainingChar)
							{
								childInteraction[i].CharacterLeaved();
							}
						}
					}
								}
								if (currentEffect.switchGameObject != null)
										currentEffect.switchGameObject.SetActive (true);
								lastSeason = nSeason;
						}
			else {
				if(gameObject == null)
					return;
				ApplyEnable(currentEffect.isEnable);
				if (currentEffect.switchColor) {
										ApplyColor (currentEffect.pNewColor);
								}
								if (currentEffect.switchSprite) {
										ApplySprite (currentEffect.pNewSprite);
								}
								if (currentEffect.pNewSound) {
										ApplyAudioSource (currentEffect.switchAudio);
								}
								lastSeason = nSeason;
						}

				}

	}

	void ApplySprite(Sprite pNewSprite)
	{
		SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer> ();
		if (renderer != null)
			renderer.sprite = pNewSprite;
		else 
			Debug.LogWarning ("SpriteRenderer not found in " + name);
	}

	void ApplyAudioSource(AudioClip pNewAudioSource)
	{
		AudioSource source = gameObject.GetComponent<AudioSource> ();
		if (source != null) {
			source.clip = pNewAudioSource;
		}
	}
	
	void ApplyColor(Color pNewColor)
	{
		SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer> ();
		if (renderer != null)
			renderer.color = pNewColor;
		else 
			Debug.LogWarning ("SpriteRenderer not found in " + name);
	}

	void ApplyEnable(bool pEnable)
	{
		if(!pEnable && gameObject.activeInHierarchy)
		{
			CharacterInteraction[] childInteraction = GetComponentsInChildren<CharacterInteraction>();
			if(childInteraction != null)
			{
				for(int i = 0; i < childInteraction.Length; i ++)
				{
					if(childInteraction[i].IsContainingChar)
					{
						// The character's GameObject is read before CharacterLeaved, so it is
						// still at hand. It then gets a simulated press and release, the Drag
						// animation and a new sort order before this object is hidden.
						GameObject go = childInteraction[i].Character.gameObject;
						childInteraction[i].CharacterLeaved();
						go.SendMessage("MouseDown");
						go.SendMessage("MouseUp");
						go.GetComponent<CharacterAnimationManager>().Play("Drag");
						go.GetComponent<OrderMe>().Order();
					}
				}
			}
		}
		gameObject.SetActive (pEnable);
	}

	

}
