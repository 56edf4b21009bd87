/*
 * Hands the screen over between the menu and the game level. The level is the root that
 * BlockManager hides once its blocks are set up (BlockManager's parent). DisplayLevel shows it and
 * fades it in from the menu's transition colour; touchTruc, the menu's touch object handed over by
 * GoToLevel, keeps taking the touches for delay seconds while the level appears, then is hidden.
 * DisplayMainMenu hides the level and shows the menu root and its touch object again.
 */
using UnityEngine;
using System.Collections;

public class EnableMainGame : MonoBehaviour
{
	[SerializeField]
	private GameObject level;

	[HideInInspector]
	public GameObject touchTruc;
	[HideInInspector]
	public GameObject MainUIRoot;

	public void DisplayLevel(Color pColor, int delay)
	{
		level.SetActive(true);
		// GoToLevel hides the menu root (and the menu's camera with it) first, so Camera.main is
		// the level's camera here.
		CameraFade pFade = Camera.main.GetComponent<CameraFade>();
		pFade.transColor = pColor;
		pFade.Outro();
		StartCoroutine(HideTouchTruc(delay));
	}

	IEnumerator HideTouchTruc(int delay)
	{
		yield return new WaitForSeconds(delay);
		touchTruc.SetActive(false);
	}

	public void DisplayMainMenu()
	{
		// A return before the delay is over must not hide the menu's touch object afterwards.
		StopAllCoroutines();
		level.SetActive(false);
		MainUIRoot.SetActive(true);
		touchTruc.SetActive(true);
	}
}
