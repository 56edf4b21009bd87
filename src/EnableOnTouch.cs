/*
 * Each touch activates `target`. With OnlyOnceActivation set, the component destroys itself after
 * the first touch.
 */
using System;
using UnityEngine;

public class EnableOnTouch : Touchable
{
	public GameObject target;

	[SerializeField]
	private bool OnlyOnceActivation;

	public override void OnTouch()
	{
		this.target.SetActive(true);
		if (this.OnlyOnceActivation)
		{
			Destroy(this);
		}
	}
}
