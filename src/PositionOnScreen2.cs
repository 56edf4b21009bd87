/*
 * Places the object at viewport point posScreen, offset by half its size so that the chosen edges
 * sit on that point. An object with only a collider is first resized to the screen.
 */
using UnityEngine;

public class PositionOnScreen2 : MonoBehaviour
{

	public enum Halign { LEFT, CENTER, RIGHT }
	public enum Valign { TOP, CENTER, BOTTOM }

	public Valign alignVertical;
	public Halign alignHorizonal = Halign.RIGHT;

	// forcement entre 0 et 1
	public Vector3 posScreen = new Vector3(0.0f, 0.0f, 5.0f);
	public float AdjusteSize = 10;

	// Use this for initialization
	void Start () 
	{
		AdaptPosition();					
	}

	void OnDrawGizmos()
	{
		var cornerWorldPos = Camera.main.ViewportToWorldPoint(posScreen);
		Gizmos.DrawSphere( cornerWorldPos, 0.4f );
	}

	public void AdaptPosition()
	{
		Vector3 size = Vector3.zero;
		if (gameObject.renderer == null && gameObject.collider2D != null) {
			// Width is AdjusteSize percent of the screen width, and height is the full screen
			// height. Example: orthographicSize 5, aspect 1.5 and AdjusteSize 10 give 1.5 by 10
			// units.
			GetComponent<BoxCollider2D> ().size = new Vector2(Camera.main.orthographicSize * 2.0f* Camera.main.aspect * (AdjusteSize/100.0f), Camera.main.orthographicSize *2.0f);
			size = gameObject.collider2D.bounds.size;
		} else if (gameObject.renderer != null) {
			size = gameObject.renderer.bounds.size;
		}

		// BOTTOM and LEFT keep the positive half-size, TOP and RIGHT negate it, and CENTER zeroes
		// it. Example: TOP/RIGHT moves a 2 by 4 object by (-1,-2).
		switch(alignVertical)
		{
		case Valign.TOP:
			size.y *= -1;
			break;

		case Valign.CENTER:
			size.y = 0;
			break;
			
		default:
			break;
		}
		
		switch(alignHorizonal)
		{
		case Halign.RIGHT:
			size.x *= -1;
			break;

		case Halign.CENTER:
			size.x = 0;
			break;
			
		default:
			break;
		}

		Vector3 point = Camera.main.ViewportToWorldPoint(posScreen) + (size/2);
		point.z = gameObject.transform.position.z;
		transform.position = point;
	}
}
