/*
 * Adds a Whistle debug button. It takes the first CharacterAnimationManager that FindObjectsOfType
 * returns and moves it to the camera's x at twice the camera's y. It then plays ENTER and sends it
 * MouseDown and MouseUp.
 */
using System;
using UnityEngine;

public class WhistleHelper : MonoBehaviour
{
	private void OnGUI()
	{
		if (GUI.Button(new Rect(200f, 5f, 75f, 25f), "Whistle"))
		{
			CharacterAnimationManager[] characters = FindObjectsOfType(typeof(CharacterAnimationManager)) as CharacterAnimationManager[];
			characters[0].gameObject.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y * 2f, characters[0].gameObject.transform.position.z);
			characters[0].Play("ENTER");
			characters[0].gameObject.SendMessage("MouseDown");
			characters[0].gameObject.SendMessage("MouseUp");
		}
	}
}
