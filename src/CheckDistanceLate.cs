/*
 * Keeps this object within `distance` of `center` after every Update of the frame has moved it.
 */
using UnityEngine;

public class CheckDistanceLate : MonoBehaviour
{
	public float distance;

	public GameObject center;

	private Vector3 lastPosition = Vector3.zero;

	private void LateUpdate()
	{
		if (Vector3.Distance(this.center.transform.position, transform.position) < this.distance)
		{
			this.lastPosition = transform.position;
		}
		else
		{
			// Any move past the radius is undone. If the very first frame is already out of range,
			// the object snaps to the world origin, which is the initial `lastPosition`.
			transform.position = this.lastPosition;
		}
	}
}
