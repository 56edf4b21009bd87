/*
 * At Awake, registers itself on GSeason so other code can run the background colour fade through
 * its coroutines.
 */
using System.Collections;
using UnityEngine;

public class CoroutineLauncher : MonoBehaviour
{
	private void Awake()
	{
		GSeason.Instance.pCoroutineLauncher = this;
	}

	public void CSwitchColorSkyBox(Color from, Color to)
	{
		// Fades when there is no main camera. Otherwise it fades only if the camera's colour is
		// not already `to` and the camera is not the challenge camera.
		if (Camera.main == null || (Camera.main.backgroundColor != to && MiniGameData.Instance.GetChallengeCamera != Camera.main.gameObject))
		{
			StartCoroutine(this.SwitchColorSkyBox(from, to));
		}
	}

	private IEnumerator SwitchColorSkyBox(Color from, Color to)
	{
		float smoothTime = 0.5f;
		float t = 0f;
		// The colour reaches `to` at smoothTime (0.5 s) but the loop runs until t reaches 1 s.
		// Time advances only while a main camera exists.
		while (t < 1f)
		{
			yield return new WaitForEndOfFrame();
			if (Camera.main != null)
			{
				t += Time.deltaTime;
				float progress = Mathf.Min(t / smoothTime, 1f);
				Camera.main.backgroundColor = Color.Lerp(from, to, progress);
			}
		}
	}
}
