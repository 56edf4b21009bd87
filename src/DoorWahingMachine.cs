/*
 * Runs a washing-machine door. Closing it on an item in slot 0 of `rangement` spins that item and
 * plays a looping sound on the parent's AudioSource. After three seconds, the door switches to the
 * finishing sound and attaches an FX to the item. startRotation drives the spin in Update and also
 * marks that a cycle is in progress. Opening is immediate, and pCollider follows IsOpen.
 */
using System;
using System.Collections;
using TouchScript.Gestures;
using UnityEngine;

public class DoorWahingMachine : DoorOpen
{
	public AudioClip soundDuringAction;

	public string AnimationDuringAction;

	public bool hideObjectWhenDoorIsClosed;

	public AudioClip soundDuringAfterDelay;

	public GameObject FxToSet;

	public Rangement rangement;

	public GameObject AnimationsTarget;

	public string SwapBoolAfterAnimation;

	public bool doorOpenAfterDelay;

	public Collider2D pCollider;

	private Animator animator;

	private Rangement pRangement;

	private AudioSource pAudioSource;

	private PressGesture pGesture;

	private GameObject pObj;

	private bool startRotation;

	/// <summary>
	/// Degrees per second around z. At 550 this is about 1.5 turns per second.
	/// </summary>
	private float rotSpeed = 550f;

	private void Start()
	{
		if (this.AnimationsTarget == null)
		{
			this.AnimationsTarget = gameObject;
		}
		this.animator = this.AnimationsTarget.GetComponent<Animator>();
		// This may be null; every sound call checks for it.
		this.pAudioSource = transform.parent.GetComponent<AudioSource>();
		if (!this.IsOpen)
		{
			if (this.hideObjectWhenDoorIsClosed)
			{
				foreach (GameObject go in this.ObjectToHide)
				{
					go.SetActive(false);
				}
			}
			this.IsOpen = false;
		}
		this.pGesture = GetComponent<PressGesture>();
		this.pCollider.enabled = this.IsOpen;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// A disable mid-cycle leaves startRotation set. The cycle is then rerun from the start,
		// with LockDoor cleared so nothing stays locked.
		if (this.startRotation)
		{
			this.startRotation = false;
			this.LockDoor = false;
			StartCoroutine(this.Close());
		}
	}

	protected override IEnumerator Open()
	{
		this.LockDoor = true;
		yield return new WaitForSeconds(0f);
		if (this.hideObjectWhenDoorIsClosed)
		{
			foreach (GameObject go in this.ObjectToHide)
			{
				go.SetActive(true);
			}
		}
		this.IsOpen = true;
		this.pCollider.enabled = this.IsOpen;
		this.LockDoor = false;
	}

	protected override IEnumerator Close()
	{
		// LockDoor is set only when an item is inside. An empty close never yields and finishes
		// within this call.
		if (this.rangement.GetObject(0) != null)
		{
			this.LockDoor = true;
		}
		this.IsOpen = false;
		this.pCollider.enabled = this.IsOpen;
		this.pGesture.enabled = false;
		if (this.rangement.GetObject(0) != null)
		{
			this.pObj = this.rangement.GetObject(0);
			this.startRotation = true;
			if (this.AnimationDuringAction != null && this.AnimationDuringAction != string.Empty)
			{
				this.animator.Play(this.AnimationDuringAction);
			}
			if (this.pAudioSource != null)
			{
				this.pAudioSource.clip = this.soundDuringAction;
				this.pAudioSource.loop = true;
				this.pAudioSource.Play();
			}
			if (this.hideObjectWhenDoorIsClosed)
			{
				foreach (GameObject go in this.ObjectToHide)
				{
					go.SetActive(false);
				}
			}
			// The cycle length is fixed at three seconds; `delay` is not used here.
			yield return new WaitForSeconds(3f);
			this.startRotation = false;
			if (this.pAudioSource != null)
			{
				this.pAudioSource.clip = this.soundDuringAfterDelay;
				this.pAudioSource.loop = false;
				this.pAudioSource.Play();
			}
			if (this.pObj != null && this.FxToSet != null)
			{
				GameObject pFx = Instantiate(this.FxToSet) as GameObject;
				pFx.transform.parent = this.pObj.transform;
				if (this.pObj.tag == "Player")
				{
					pFx.transform.position = this.pObj.transform.FindChild("FX_Hit").position;
				}
				else
				{
					pFx.transform.localPosition = Vector3.forward * -0.1f;
				}
			}
			if (this.doorOpenAfterDelay)
			{
				this.IsOpen = true;
				// Reopening also fires the animator's Close trigger.
				this.animator.SetTrigger("Close");
				this.pCollider.enabled = this.IsOpen;
			}
		}
		this.LockDoor = false;
		this.pGesture.enabled = true;
	}

	private void Update()
	{
		if (this.startRotation)
		{
			// The spin is scaled by frame time. For example, 550 × 0.02 s = 11 degrees per frame
			// at 50 fps.
			this.pObj.transform.Rotate(0f, 0f, this.rotSpeed * Time.deltaTime, Space.Self);
		}
	}
}
