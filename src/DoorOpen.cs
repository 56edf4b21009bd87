/*
 * Holds the touch-toggled door base. OnTouch starts Open or Close, and each waits `delay` seconds
 * before showing or hiding ObjectToHide and updating IsOpen. LockDoor stays set for the whole
 * wait, so touches during it are ignored. After every state change, the inside_outsideDetector
 * found under the parent gets HouseOpen set to match.
 */
using System.Collections;
using UnityEngine;

public class DoorOpen : Touchable
{
	public bool IsOpen;

	protected bool LockDoor;

	public float delay;

	public GameObject[] ObjectToHide;

	private void Start()
	{
		SetHouseOpen();
		LockDoor = false;
		if (!IsOpen)
		{
			// A door that starts shut goes through Close, so ObjectToHide is hidden after `delay`.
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
			if (go)
			{
				go.SetActive(true);
			}
		}
		IsOpen = true;
		SetHouseOpen();
		LockDoor = false;
	}

	protected virtual IEnumerator Close()
	{
		LockDoor = true;
		yield return new WaitForSeconds(delay);
		foreach (GameObject go in ObjectToHide)
		{
			if (go)
			{
				go.SetActive(false);
			}
		}
		IsOpen = false;
		SetHouseOpen();
		LockDoor = false;
	}

	/// <summary>
	/// Closes instantly with no delay or coroutine, still hiding objects and updating the house.
	/// </summary>
	public void SimpleClose()
	{
		LockDoor = true;
		foreach (GameObject go in ObjectToHide)
		{
			if (go)
			{
				go.SetActive(false);
			}
		}
		IsOpen = false;
		SetHouseOpen();
		LockDoor = false;
	}

	/// <summary>
	/// The house of this door (its detector is found from the parent down, like ChangeLight's)
	/// lets characters and objects in only while the door is open.
	/// </summary>
	private void SetHouseOpen()
	{
		inside_outsideDetector detector = transform.parent != null ? transform.parent.GetComponentInChildren<inside_outsideDetector>() : null;
		if (detector != null)
			detector.HouseOpen = IsOpen;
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
