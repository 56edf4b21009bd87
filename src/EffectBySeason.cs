/*
 * One season's entry of SeasonSwitch.seasonEffect. With pNewGameObject false, switchGameObject is
 * the object shown for that season. With pNewGameObject true the SeasonSwitch object itself is
 * changed: isEnable sets its active state, and each switch flag (switchColor, switchSprite,
 * pNewSound) applies the value beside it.
 */
using UnityEngine;
using System;

[Serializable]
public class EffectBySeason
{
	public bool pNewGameObject;
	public GameObject switchGameObject;

	public bool isEnable = true;

	public bool switchColor;
	public Color pNewColor;

	public bool switchSprite;
	public Sprite pNewSprite;

	public bool pNewSound;
	public AudioClip switchAudio;
}
