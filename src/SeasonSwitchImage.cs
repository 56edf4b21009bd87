/*
 * Puts the sprite for the current season on two Image targets, indexing by the season enum's
 * integer value, and keeps the button disabled until about 0.7 seconds after the call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SeasonSwitchImage : MonoBehaviour {

	public Sprite[] _sprite;
	public Image[] pDest;

	private Button pBt;

	void OnEnable () {
		pBt = GetComponent<Button>();
		SwitchImage ();
	}

	public void SwitchImage()
	{
		pBt.enabled = false;
		StartCoroutine (DelaySeasonSwitch ());
	}

	IEnumerator DelaySeasonSwitch()
	{
		yield return new WaitForSeconds(0.2f);
		pDest [0].sprite = _sprite [(int)GSeason.Instance.CurrentSeason];	
		pDest [1].sprite = _sprite [(int)GSeason.Instance.CurrentSeason];	
		yield return new WaitForSeconds(0.5f);
		pBt.enabled = true;
	}
}
