/*
 * Moves `target`, or this object when none is set, by `currentSpeed` units per second. Each touch
 * toggles between stopped and moving at `speed`.
 */
using UnityEngine;

public class ConstanteMove2D : Touchable
{
	public Vector3 speed;

	[HideInInspector]
	public Vector3 currentSpeed;

	public GameObject target;

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every re-enable restarts the motion at `speed`, whatever state the toggle was left in.
		this.currentSpeed = this.speed;
	}

	private void Start()
	{
		if (this.target == null)
		{
			this.target = gameObject;
		}
		this.currentSpeed = this.speed;
	}

	private void Update()
	{
		if (this.target != null)
		{
			this.target.transform.position += this.currentSpeed * Time.deltaTime;
		}
	}

	public override void OnTouch()
	{
		if (this.currentSpeed == Vector3.zero)
		{
			this.currentSpeed = this.speed;
		}
		else
		{
			this.currentSpeed = Vector3.zero;
		}
	}
}
