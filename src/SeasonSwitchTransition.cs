/*
 * Plays a screen-capture transition when the season changes: LaunchTransition grabs the frame into
 * a texture, shows it on this renderer's material and advances the season, and Update then drives
 * the shader's _Ttime from 0 up to 2 before hiding the renderer.
 */
using UnityEngine;
using System.Collections;

public class SeasonSwitchTransition : MonoBehaviour {

	private float nw_speed;
	private float currentTime = 2f;
	private float speed = 0.5f;

	public Texture2D m_Texture;

	void Start () {

		float height = Camera.main.orthographicSize * 2.0f;
		float width = height  * Screen.width / Screen.height;

		// Starting _Ttime and currentTime at 2 keeps Update idle until a transition resets them.
		renderer.material.SetFloat ("_Ttime", 2.0f);

		transform.localPosition = new Vector3 (0.0f, ((width - height) / 2.0f), transform.localPosition.z);
		transform.localScale = new Vector3(width,width, 0.1f);
	}

	public void PrepareTransition () {
		StartCoroutine(LaunchTransition());
	}

	protected IEnumerator LaunchTransition()
	{
		// ReadPixels reads the current frame, so the grab waits until rendering for this frame has
		// finished.
		yield return new WaitForEndOfFrame ();

		currentTime = 0.0f;

		if (m_Texture != null) {
			DestroyImmediate(m_Texture);
		}

		m_Texture = new Texture2D(Screen.width, Screen.width, TextureFormat.ARGB32, false);		
		m_Texture.ReadPixels(new Rect(0,0,Screen.width,Screen.height), 0,0, true );
		m_Texture.Apply();
	
		renderer.material.SetTexture("_MainTex", m_Texture);

		// The season cycles through four values, so value 3 wraps back to 0.
		GSeason.Instance.CurrentSeason = (GSeason.ESeason)(((int)GSeason.Instance.CurrentSeason + 1) % 4);

		nw_speed = speed;
		renderer.enabled = true;
	}

	// Update is called once per frame
	public void Update () {
		if (currentTime < 2.0f) {
			currentTime += nw_speed * Time.deltaTime;
			// The speed grows with its own square each frame, so the transition accelerates as it
			// runs.
			nw_speed += nw_speed * nw_speed * Time.deltaTime * 3.0f;
			renderer.material.SetFloat("_Ttime", currentTime);

			if(currentTime >= 2.0f)
				renderer.enabled = false;
		}
	}
}
