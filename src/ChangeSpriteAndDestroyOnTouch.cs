using UnityEngine;

public class ChangeSpriteAndDestroyOnTouch : AutoDestroyOnTouch 
{
	//Sprite to enable the next time the object is touched
	public Sprite futureSprite;

	public override void OnTouch()
	{
		// The first child must hold the SpriteRenderer that is swapped.
		SpriteRenderer toy = transform.GetChild(0).GetComponent<SpriteRenderer>();
		
		toy.sprite = futureSprite;
		collider2D.enabled = false;
		// Collider off and low gravity let the object drift down without touching others before
		// the base touch runs.
		rigidbody2D.gravityScale = 0.1f;
		rigidbody2D.mass = 1;
		rigidbody2D.velocity = Vector2.zero;
		base.OnTouch();
		// Set after the base call so the swapped sprite uses the unlit object colour.
		toy.color = GSeason.Instance.objectWithoutLight;
	}
}
