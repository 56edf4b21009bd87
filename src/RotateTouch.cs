/*
 * Touch feedback that turns the Target and lets it swing back. A touch turns the target by
 * amplitude degrees around z from its rest angle, then Update eases it back, faster with a higher
 * elasticity. With SwitchEveryTouch the turn goes the other way at each touch. TouchCafe adds and
 * sets it.
 */
using UnityEngine;

public class RotateTouch : Touchable
{
	public float elasticity = 2;
	public float amplitude = 50f;
	public GameObject Target;
	public bool SwitchEveryTouch = true;

	private bool isTurning;
	private float restAngle;
	private float angle;
	private float direction = 1;

	public override void OnTouch()
	{
		// The rest angle is read when the target is still, so touches during a swing do not add up
		if (!isTurning)
			restAngle = Target.transform.localEulerAngles.z;

		angle = amplitude * direction;
		if (SwitchEveryTouch)
			direction = -direction;
		isTurning = true;
		ApplyAngle();
	}

	void Update()
	{
		if (!isTurning)
			return;
		angle = Mathf.Lerp(angle, 0, Time.deltaTime * elasticity);
		if (Mathf.Abs(angle) < 0.1f)
		{
			angle = 0;
			isTurning = false;
		}
		ApplyAngle();
	}

	private void ApplyAngle()
	{
		Vector3 pAngles = Target.transform.localEulerAngles;
		pAngles.z = restAngle + angle;
		Target.transform.localEulerAngles = pAngles;
	}
}
