/*
 * Drag of the tyre. TyreTouch enables it for as long as the tyre is pressed (it starts disabled).
 * Once the finger has moved further than deadZone from where the press began, it sets begin on the
 * pivot's CircularMovement, which then swings the tyre after the finger; a press without movement
 * leaves the tyre where it is.
 */
using UnityEngine;

public class DragScroll2 : MonoBehaviour
{
	[SerializeField]
	private CircularMovement circularMovement;

	[Tooltip("Distance du doigt avant de lancer le mouvement (0.1 par défaut)")]
	public float deadZone = 0.1f;

	private Vector3 pressPosition;

	void OnEnable()
	{
		pressPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	void Update()
	{
		if (!circularMovement.begin
			&& Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), pressPosition) > deadZone)
		{
			circularMovement.begin = true;
		}
	}
}
