/*
 * Touch mini-game launcher with an empty completion override; a coroutine activates LetterToPop
 * two seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class LetterMiniGameLauncher : MiniGameLauncherTouch {

  public GameObject LetterToPop;
	public float torque = 20;
	public float force = 20;

  ///On n'a rien a faire ici
  public override void ChallengeComplet() {
  }

  IEnumerator LaunchLetter() {
    yield return new WaitForSeconds(2);

    LetterToPop.SetActive(true);
  }
}
