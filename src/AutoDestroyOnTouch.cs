/*
 * A touch destroys this object, delay seconds later, so whatever a subclass changes on the same
 * touch (a new sprite, a slow fall) is still seen before it goes.
 */
using UnityEngine;

public class AutoDestroyOnTouch : Touchable
{
	public float delay = 2.0f;

	public override void OnTouch()
	{
		Destroy(gameObject, delay);
	}
}
