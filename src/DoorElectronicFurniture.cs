/*
 * Runs an appliance door that, when closed on an item in slot 0 of `rangement`, starts a timed
 * cycle. The cycle plays the action animation and a looping sound from the parent's AudioBank and
 * waits `delay` seconds. It then flips an animator bool or fires SetAnimationTouch, plays the
 * closing sound, transforms the food and attaches an FX to it. Opening is immediate, and pCollider
 * is enabled exactly when IsOpen is set. LockDoor and the disabled PressGesture block touches
 * while a close runs.
 */
using System;
using System.Collections;
using TouchScript.Gestures;
using UnityEngine;

public class DoorElectronicFurniture : DoorOpen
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

	private PressGesture pGesture;

	private AudioBank pbank;

	private void Start()
	{
		if (this.AnimationsTarget == null)
		{
			this.AnimationsTarget = gameObject;
		}
		this.animator = this.AnimationsTarget.GetComponent<Animator>();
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
		this.pCollider.enabled = this.IsOpen;
		this.pGesture = GetComponent<PressGesture>();
		// The parent is expected to carry an AudioBank, because Close calls it without a check.
		this.pbank = transform.parent.GetComponent<AudioBank>();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every enable starts the door closed. A cycle cut short by a deactivation leaves the door
		// unlocked, its gesture back on and its looping sound stopped.
		this.IsOpen = false;
		this.pCollider.enabled = this.IsOpen;
		this.LockDoor = false;
		// On the first enable, Start has not yet run and pGesture is null, so this reset only
		// applies to later enables.
		if (this.pGesture != null && !this.pGesture.enabled)
		{
			this.pGesture.enabled = true;
			this.pbank.StopAudioLoop();
		}
	}

	protected override IEnumerator Open()
	{
		this.LockDoor = true;
		// A zero wait still defers the rest of the open by a frame.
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
		this.LockDoor = true;
		this.IsOpen = false;
		this.pCollider.enabled = this.IsOpen;
		this.pGesture.enabled = false;
		// Closing an empty appliance only shuts the door. The cycle runs only when slot 0 holds
		// something.
		if (this.rangement.GetObject(0) != null)
		{
			if (this.AnimationDuringAction != null && this.AnimationDuringAction != string.Empty)
			{
				this.animator.Play(this.AnimationDuringAction);
			}
			this.pbank.PlayAudioClipLooping(this.soundDuringAction);
			if (this.hideObjectWhenDoorIsClosed)
			{
				foreach (GameObject go in this.ObjectToHide)
				{
					go.SetActive(false);
				}
			}
			yield return new WaitForSeconds(this.delay);
			if (this.SwapBoolAfterAnimation != null && this.SwapBoolAfterAnimation != string.Empty)
			{
				SetAnimationTouch pAnimTouch = GetComponent<SetAnimationTouch>();
				// If SetAnimationTouch on this object drives the same parameter, it is fired
				// through OnTouch instead of flipping the bool directly.
				if (pAnimTouch != null && pAnimTouch.NameAnimationTrigger == this.SwapBoolAfterAnimation)
				{
					pAnimTouch.OnTouch();
				}
				else
				{
					this.animator.SetBool(this.SwapBoolAfterAnimation, !this.animator.GetBool(this.SwapBoolAfterAnimation));
				}
			}
			this.pbank.StopAudioLoop();
			this.pbank.PlayAudioClip(this.soundDuringAfterDelay);
			// Slot 0 is read again after the wait.
			GameObject pObj = this.rangement.GetObject(0);
			if (pObj != null && this.FxToSet != null)
			{
				// MagicFoodTransformer takes pObj by ref, so the FX is parented to whatever object
				// it leaves in pObj.
				gameObject.GetComponent<FoodTransformer>().MagicFoodTransformer(ref pObj);
				GameObject pFx = Instantiate(this.FxToSet) as GameObject;
				pFx.transform.parent = pObj.transform;
				// Player-tagged objects get the FX at their FX_Hit child. Any other object gets it
				// at local z −0.1.
				if (pObj.tag == "Player")
				{
					pFx.transform.position = pObj.transform.FindChild("FX_Hit").position;
				}
				else
				{
					pFx.transform.localPosition = Vector3.forward * -0.1f;
				}
			}
			// With doorOpenAfterDelay set, the door reopens itself when the cycle ends.
			if (this.doorOpenAfterDelay)
			{
				this.IsOpen = true;
				this.pCollider.enabled = this.IsOpen;
			}
		}
		this.LockDoor = false;
		this.pGesture.enabled = true;
	}
}
