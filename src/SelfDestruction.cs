/*
 * Destroys its GameObject delay seconds (2 by default) after it is enabled. Deactivating the
 * object stops the countdown, so the next enable starts a full delay again; with
 * restartTimerOnEnable, disabling the script cancels it too.
 */
using UnityEngine;
using System.Collections;

public class SelfDestruction : MonoBehaviour {

	
	private bool nuclearDestructionLaunch = false;
	public bool restartTimerOnEnable = false;
	public float delay = 2.0f;
	
	void OnEnable()
	{
		if (!nuclearDestructionLaunch) {
			StartCoroutine(StartCoutDown());
			nuclearDestructionLaunch = true;
		}
	}

	void OnDisable()
	{
		if (restartTimerOnEnable) {
						StopAllCoroutines ();
		}
		nuclearDestructionLaunch = false;
	}

	IEnumerator StartCoutDown()
	{
		yield return new WaitForSeconds (delay);
		Destroy (gameObject);
	}

}
