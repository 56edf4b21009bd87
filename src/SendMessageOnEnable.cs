/*
 * On every enable, sends message to the GameObject named objectName and passes this GameObject as
 * the argument.
 */
using UnityEngine;

public class SendMessageOnEnable : MonoBehaviour {

	public string objectName = string.Empty;
	public string message = "AwakeTotem";

	void OnEnable()
    {
        GameObject.Find(objectName).SendMessage(message, gameObject);
	}
}
