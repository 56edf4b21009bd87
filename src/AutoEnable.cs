/*
 * Shows the menu buttons one after another: on every enable they are all hidden, then each comes
 * back delay seconds after the one before. GoToLevel stops the coroutine when the play button is
 * touched, so no button comes back once the game is on its way.
 */
using UnityEngine;
using System.Collections;

public class AutoEnable : MonoBehaviour
{
	public GameObject[] objectsToEnable;
	public float delay = 0.5f;

	void OnEnable()
	{
		foreach (GameObject go in objectsToEnable)
		{
			go.SetActive(false);
		}
		StartCoroutine(EnableOneByOne());
	}

	IEnumerator EnableOneByOne()
	{
		foreach (GameObject go in objectsToEnable)
		{
			yield return new WaitForSeconds(delay);
			go.SetActive(true);
		}
	}
}
