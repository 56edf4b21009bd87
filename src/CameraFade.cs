/*
 * Drives a fade by feeding a moving value into the "_Ttime" float of pTarget's first material,
 * tinted with transColor. Intro or Outro sets a direction t and a start value. Update then adds
 * deltaTime times t each frame until the value leaves the range 0 to 1.6. At that point it stops,
 * hides pTarget after an outro and runs any callback set by Launch.
 */
using UnityEngine;
using System.Collections;
using System;

public class CameraFade : MonoBehaviour
{
	#region Transition
	public GameObject pTarget;
	public Action callBack;
	
	private float timeTransition = 1.5f;
	private float speed = 1f;
	
	private float t = -1;
	private float currentPosition;
	private bool isRunning;
	
	#endregion	
	#region Color Fade
	public Color transColor;
	#endregion
	
	public void Intro()
	{
		pTarget.SetActive(true);
		
		pTarget.renderer.materials[0].SetColor("_Color", transColor);
		
		t = -1;
		
		currentPosition = 1.4f;
		
		isRunning = true;
		callBack = null;
		// Calling Update at once applies the start value in this frame rather than the next.
		Update();
	}
	
	public void Outro()
	{
		pTarget.SetActive(true);
		
		pTarget.renderer.materials[0].SetColor("_Color", transColor);		
		
		t = 1;
		currentPosition = 0.1f;
		
		isRunning = true;
		callBack = null;
		Update();
	}
	
	public void Launch(Action pAct)
	{
		callBack = pAct;
		
		t *= t;
		
		if(t < 0)
			currentPosition = 1.4f;
		else
			currentPosition = 0.1f;
		
		isRunning = true;
	}

	void Update () 
	{
		if(isRunning)
		{
			currentPosition += Time.deltaTime * t * speed;
			pTarget.renderer.materials[0].SetFloat("_Ttime", currentPosition);
			
			if(currentPosition < 0 || currentPosition > 1.6f)
			{
				isRunning = false;
				
				if(t > 0)
					pTarget.SetActive(false);
				
				if(callBack !=null)
					callBack();
			}
		}		
	}
	
	public void BackFromMiniGame()
	{
		// The object is activated first because a coroutine cannot start on an inactive object.
		gameObject.SetActive(true);
		camera.enabled = false;		
		StartCoroutine(TransitionBackFromMiniGame());
	}
	
	private IEnumerator TransitionBackFromMiniGame()
	{			
		// Waits out what is left of timeTransition since the mini-game transition began: begun 0.4
		// s ago gives 1.5 - 0.4 = 1.1 s.
		float waitDelay = timeTransition - (Time.time - MiniGameData.Instance.StartTrasitionTimer);
		if(waitDelay > 0)
		{
			yield return new WaitForSeconds(waitDelay);
		}
		MiniGameData.Instance.EndChallenge();
		camera.enabled = true;
		Outro();
		isRunning = true;
		yield return new WaitForSeconds(1);
		MiniGameData.Instance.myUI.SetActive(true);
		
	}
}
