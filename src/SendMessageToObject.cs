/*
 * Forwards a message by name to each target that is active in the hierarchy and skips inactive
 * ones.
 */
using UnityEngine;

public class SendMessageToObject : MonoBehaviour {

	public GameObject[] target;

	public void SendMessage(string msg)
	{
		for (int i = 0; i < target.Length; i++) {
			if (target [i].activeInHierarchy == true) {
				target[i].SendMessage (msg);
			}
		}
	}
}
