/*
 * Pins the object to the viewport point posScreen and offsets it by half its size, so the chosen
 * edge or centre sits on that point. Objects with a Collider2D are also scaled to AdjusteSize
 * percent of the screen width and to the full screen height. The position is recomputed on enable
 * and again at the end of any frame in which the camera has moved.
 */
using UnityEngine;
using System.Collections;

public class PositionOnScreen : MonoBehaviour
{
	// Members
	public Vector3 posScreen = new Vector3(0,0,5);
	
	public Halign alignHorizonal = Halign.RIGHT;
	public Valign alignVertical;
	
	public float AdjusteSize = 10;
	bool isLock;
	
	// Methods
	void OnEnable()
	{	
		isLock = false;
		StopAllCoroutines();
		AdaptPosition();
		
		isLock = true;
		StartCoroutine(DelayAdapt());
	}
	
	IEnumerator DelayAdapt()
	{
		Vector3 previous = Vector3.zero;
		while(isLock)
		{
			yield return new WaitForEndOfFrame();
			if(previous != Camera.main.transform.position)
			{
				AdaptPosition();
				previous = Camera.main.transform.position;
			}
		}
	}
	public void AdaptPosition()
	{
		Vector3 size = Vector3.zero;
		if(gameObject.GetComponent<Collider2D>() != null)
		{
			// With orthographicSize 5, aspect 16/9 and AdjusteSize 10, the scale becomes about
			// 1.78 by 10 world units.
			transform.localScale = new Vector3(Camera.main.orthographicSize *2*Camera.main.aspect * (AdjusteSize/100), Camera.main.orthographicSize *2, 1);
			size = transform.localScale;
		}
		else if(gameObject.GetComponent<Renderer>() != null)
		{		
			size = transform.localScale;
		}
		
		// Without a Collider2D or Renderer the size stays zero and the object is centred on the
		// point. RIGHT and TOP flip the offset so the right or top edge lands on it; LEFT and
		// BOTTOM put the left or bottom edge there.
		switch(alignVertical)
		{
			case Valign.TOP : size.y *= -1 ;break;
			case Valign.CENTER : size.y = 0;break;
		}
		switch(alignHorizonal)
		{
			case Halign.RIGHT : size.x *= -1 ;break;
			case Halign.CENTER : size.x = 0;break;
		}
		
		Vector3 pos = Camera.main.ViewportToWorldPoint(posScreen) + size/2;
		
		pos.z = gameObject.transform.position.z;
		transform.position = pos;
	}
	
	// Enums
	public enum Halign
	{
		LEFT,
		CENTER,
		RIGHT
	}
	public enum Valign
	{
		TOP,
		CENTER,
		BOTTOM
	}
}
