/*
 * Every 1/updateFrequency seconds, casts a 20-unit ray straight down and plays animationName on
 * each hit object that is on the CharacterOutside layer and has a CharacterAnimationManager.
 */
using UnityEngine;
using System.Collections;

public class CharacterAnimationRayCast : MonoBehaviour {
	public float updateFrequency = 0.5f;
	public string animationName = string.Empty;

	private bool isRunning;
	private IEnumerator rayRoutine;
	int characterOutsideLayer;

	void OnEnable()
	{
		isRunning = true;
		characterOutsideLayer = LayerMask.NameToLayer("CharacterOutside");
		rayRoutine = RayMe();
		StartCoroutine(rayRoutine);
	}
	void OnDisable()
	{
		isRunning = false;
		StopCoroutine(rayRoutine);
	}
	private IEnumerator RayMe()
	{
		while(isRunning)
		{
			// updateFrequency counts rays per second, so the default of 0.5 gives a 2-second wait
			// between rays.
			yield return new WaitForSeconds(1/updateFrequency);
			foreach(RaycastHit2D hit in Physics2D.RaycastAll(transform.position, Vector3.down, 20.0f))
			{
					if(hit.transform.gameObject.layer == characterOutsideLayer)
					{
						CharacterAnimationManager characterAnim = hit.transform.gameObject.GetComponent<CharacterAnimationManager>();
						if(characterAnim != null)
						{
							characterAnim.Play(animationName);
						}
					}
			}

		}

	}
}
