/*
 * Touch feedback that squashes the Target and lets it spring back. A touch (or StartSquash, which
 * VegetablePoper sends when a seed or a vegetable appears) scales the target by amplitudeMin, then
 * Update eases the factor back to amplitudeMax, faster with a higher Elasticity. The factor is
 * applied to the scale the target had when its squash started, on both axes or only one
 * (typeDeMouvement). It gives way when another script sets the target's scale meanwhile (a
 * vegetable stretched by a pull). TouchCafe adds and sets it; VegetablePoper moves Target between
 * seed and vegetable.
 */
using UnityEngine;

public class SquashTouch : Touchable
{
	/// <summary>
	/// Same members in the same order as TouchCafe.MouvementType, which is cast to this one.
	/// </summary>
	public enum MouvementType { XY, OnlyX, OnlyY };

	public Vector2 amplitudeMin = Vector2.one * 0.9f;
	public Vector2 amplitudeMax = Vector2.one;
	public float Elasticity = 2;
	public GameObject Target;
	public MouvementType typeDeMouvement;

	private bool isSquashing;
	private GameObject squashedTarget;
	private Vector3 initialScale;
	private Vector3 squashedScale;
	private Vector2 squash;

	public override void OnTouch()
	{
		StartSquash();
	}

	public void StartSquash()
	{
		// A touch during a squash starts again from the same rest scale
		if (!isSquashing || squashedTarget != Target)
		{
			if (isSquashing && squashedTarget != null)
				squashedTarget.transform.localScale = initialScale;
			squashedTarget = Target;
			initialScale = Target.transform.localScale;
		}
		squash = amplitudeMin;
		isSquashing = true;
		ApplySquash();
	}

	void Update()
	{
		if (!isSquashing)
			return;
		// The target may have been destroyed meanwhile (an eaten vegetable), or scaled by another script
		if (squashedTarget == null || squashedTarget.transform.localScale != squashedScale)
		{
			isSquashing = false;
			return;
		}
		squash = Vector2.Lerp(squash, amplitudeMax, Time.deltaTime * Elasticity);
		if (Vector2.Distance(squash, amplitudeMax) < 0.001f)
		{
			squash = amplitudeMax;
			isSquashing = false;
		}
		ApplySquash();
	}

	private void ApplySquash()
	{
		Vector3 pScale = initialScale;
		if (typeDeMouvement != MouvementType.OnlyY)
			pScale.x *= squash.x;
		if (typeDeMouvement != MouvementType.OnlyX)
			pScale.y *= squash.y;
		squashedTarget.transform.localScale = squashedScale = pScale;
	}
}
