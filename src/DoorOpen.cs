using System.Collections;
using UnityEngine;

/// <summary>
/// Base touchable door: a touch toggles open and closed after delay, showing or hiding
/// ObjectToHide; touches are ignored while locked.
/// </summary>
public class DoorOpen : Touchable
{
	public bool IsOpen;

	protected bool LockDoor;

	public float delay;

	public GameObject[] ObjectToHide;

	private void Start()
	{
		LockDoor = false;
		if (!IsOpen)
		{
			StartCoroutine(Close());
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected virtual IEnumerator Open()
	{
		LockDoor = true;
		yield return new WaitForSeconds(delay);
		foreach (GameObject go in ObjectToHide)
		{
			if ((bool)go)
			{
				go.SetActive(true);
			}
		}
		IsOpen = true;
		LockDoor = false;
	}

	protected virtual IEnumerator Close()
	{
		LockDoor = true;
		yield return new WaitForSeconds(delay);
		foreach (GameObject go in ObjectToHide)
		{
			if ((bool)go)
			{
				go.SetActive(false);
			}
		}
		IsOpen = false;
		LockDoor = false;
	}

	/// <summary>
	/// Closes at once, without delay or coroutine.
	/// </summary>
	public void SimpleClose()
	{
		LockDoor = true;
		foreach (GameObject go in ObjectToHide)
		{
			if ((bool)go)
			{
				go.SetActive(false);
			}
		}
		IsOpen = false;
		LockDoor = false;
	}

	public override void OnTouch()
	{
		if (!LockDoor)
		{
			if (IsOpen)
			{
				StartCoroutine(Close());
			}
			else
			{
				StartCoroutine(Open());
			}
		}
	}
}
