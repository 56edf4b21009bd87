/*
 * Makes the box collider four times larger and a trigger while it is touched, then restores on
 * release the size read at Start and makes it solid again.
 */
using UnityEngine;

public class ChangeColliderSizeOnDrag : ExtendedTouchable 
{
	private Vector2 colliderSize;
	
	void Start () 
	{
		colliderSize = gameObject.GetComponent<BoxCollider2D>().size;
	}
	
	public override void OnTouch()
	{
		gameObject.GetComponent<BoxCollider2D>().size *= 4;
		gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
	}
	
	public override void OnRelease()
	{
		gameObject.GetComponent<BoxCollider2D>().size = colliderSize;
		gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
	}
}
