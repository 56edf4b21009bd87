/*
 * Draws a button that shows GSeason's night flag and toggles it on click.
 */
using UnityEngine;

public class TimeSwitch : MonoBehaviour
{
	private void OnGUI()
	{
		if (GUI.Button(new Rect(10f, 10f, 120f, 30f), "Current " + (GSeason.Instance.IsNight ? "Night" : "Day")))
		{
			GSeason.Instance.IsNight = !GSeason.Instance.IsNight;
		}
	}
}
