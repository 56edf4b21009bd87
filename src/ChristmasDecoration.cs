/*
 * When a decoration is touched, it asks the ChristmasTree found among its parents to change its
 * sprite.
 */
using UnityEngine;

public class ChristmasDecoration : Touchable
{
	private ChristmasTree pTree;

	private void Start()
	{
		this.pTree = gameObject.GetComponentInParent<ChristmasTree>();
	}

	public override void OnTouch()
	{
		this.pTree.ChangeDecoration(gameObject);
	}
}
