/*
 * Draws the current frame rate and the lowest rate seen so far. Update counts frames. About every
 * 0.1 s the coroutine divides that count by the elapsed time, for example 6 frames over 0.1 s
 * gives 60 fps, and then starts itself again. The R button resets the minimum to the current
 * value.
 */
using System.Collections;
using UnityEngine;

public class ShowFps : MonoBehaviour
{
	private int count;

	private float lastValue;

	private float pTime;

	private float minValue = 2000f;

	private void Start()
	{
		StartCoroutine(this.UpdateFps());
		this.pTime = Time.time;
	}

	private void Update()
	{
		this.count++;
	}

	private void OnGUI()
	{
		// Truncates to one decimal. For example, 59.87 becomes 598, then 59.8.
		GUI.Label(new Rect(25f, 50f, 120f, 120f), "Current: " + (int)(this.lastValue * 10f) / 10f + " fps");
		GUI.Label(new Rect(25f, 75f, 120f, 120f), "Min: " + (int)(this.minValue * 10f) / 10f + " fps");
		if (GUI.Button(new Rect(2.5f, 75f, 25f, 20f), "R"))
		{
			this.minValue = this.lastValue;
		}
	}

	private IEnumerator UpdateFps()
	{
		yield return new WaitForSeconds(0.1f);
		this.lastValue = this.count / (Time.time - this.pTime);
		if (this.lastValue < this.minValue)
		{
			this.minValue = this.lastValue;
		}
		this.count = 0;
		this.pTime = Time.time;
		StartCoroutine(this.UpdateFps());
	}
}
