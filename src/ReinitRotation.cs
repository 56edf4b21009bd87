/*
 * Keeps the rotation at zero on every frame while the object is being dragged.
 */
using UnityEngine;

public class ReinitRotation : MonoBehaviour
{
	
	void Update () {
		if (gameObject.GetComponent<IsDragDrop> ().draging) {
			gameObject.transform.eulerAngles = new Vector3 (0,0,0);
		}
	}
}
