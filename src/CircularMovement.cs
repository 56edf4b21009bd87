/*
 * Swing of the tyre under the finger. Once begin is set (by DragScroll2, when the pressed tyre is
 * dragged), this pivot turns every frame so that what hangs below it points at the finger: the tyre
 * moves along a circle around the pivot, up to maxAngle either side of the vertical. TyreTouch
 * clears begin on release and TyreRotation's sway takes over again.
 */
using UnityEngine;

public class CircularMovement : MonoBehaviour
{
	public bool begin;

	[Tooltip("Angle maximum de part et d'autre de la verticale")]
	public float maxAngle = 60f;

	void Update()
	{
		if (begin)
		{
			Vector3 diff = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
			// Adding 90 turns the down axis toward the finger: a finger straight below gives 0, one
			// to the right 90, then cut to maxAngle.
			float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + 90;
			if (angle > 180)
				angle -= 360;

			if (angle > maxAngle)
				angle = maxAngle;
			else if (angle < -maxAngle)
				angle = -maxAngle;

			transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
	}
}
