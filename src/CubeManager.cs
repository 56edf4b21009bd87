/*
 * Runs one slot of a totem stack. A cube whose name matches `cube` snaps in when released on the
 * slot, and the next template becomes active; the slot before it gets LockBlock, and when the cube
 * leaves, that slot gets UnlockBlock again. Each LateUpdate, the slot first finds its cube through
 * AwakeTotems on the parent. It then shows its own sprite as a hint only while that cube is being
 * dragged and the slot is empty, and keeps an attached cube pinned in place. The last slot, which
 * has no next template, plays winFX and shows the gift.
 */
using System;
using System.Collections;
using UnityEngine;

public class CubeManager : MonoBehaviour
{
	public GameObject baseTotem;

	public GameObject cube;

	private GameObject inst;

	public GameObject prevTemplate;

	public GameObject nextTemplate;

	public GameObject winFX;

	public GameObject gift;

	private GameObject attach;

	private IsDragDrop attachDrag;

	private SpriteRenderer sr;

	private Collider2D coll;

	private void Start()
	{
		this.sr = GetComponentInChildren<SpriteRenderer>();
		this.coll = GetComponent<Collider2D>();
		// Replaces any inspector value of baseTotem with the parent.
		this.baseTotem = transform.parent.gameObject;
	}

	private void LateUpdate()
	{
		if (this.attachDrag)
		{
			if (this.attach)
			{
				if (this.attachDrag.draging)
				{
					// At rest, an attached cube is pinned to the slot and this collider is off.
					// Dragging the cube turns the collider back on so trigger events can reach
					// this slot again.
					this.coll.enabled = true;
				}
				else
				{
					this.attach.transform.position = transform.position;
					this.coll.enabled = false;
				}
			}
			else if (this.attachDrag.draging)
			{
				this.sr.enabled = true;
			}
			else
			{
				this.sr.enabled = false;
			}
		}
		else if (!this.inst)
		{
			// Retries the lookup by cube name on every frame until AwakeTotems returns an object.
			this.inst = this.baseTotem.GetComponent<AwakeTotems>().GetObj(this.cube.name);
			if (this.inst)
			{
				this.attachDrag = this.inst.GetComponent<IsDragDrop>();
			}
			else
			{
				this.sr.enabled = false;
			}
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		// Names match by substring. Stay fires on each physics step, so AddBlock is started again
		// for as long as a released cube overlaps the slot.
		if (other.name.Contains(this.cube.name) && !other.GetComponent<IsDragDrop>().draging)
		{
			if (other.gameObject.name.Contains("Cube_Totem"))
			{
				other.gameObject.GetComponent<Animator>().SetTrigger("WakeUp");
			}
			StartCoroutine(this.AddBlock(other.gameObject));
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.name.Contains(this.cube.name))
		{
			StartCoroutine(this.DelBlock(other.gameObject));
		}
	}

	/// <summary>
	/// Reached through SendMessage from the following slot. It turns the collider of the cube held
	/// here back on when that slot empties.
	/// </summary>
	public void UnlockBlock()
	{
		this.attach.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// Reached through SendMessage from the following slot. It turns off the collider of the cube
	/// held here while that slot is filled.
	/// </summary>
	public void LockBlock()
	{
		this.attach.GetComponent<Collider2D>().enabled = false;
	}

	private IEnumerator DelBlock(GameObject obj)
	{
		this.sr.enabled = true;
		this.attach = null;
		// Lets the released cube rotate again, undoing AddBlock's fixedAngle.
		obj.GetComponent<Rigidbody2D>().fixedAngle = false;
		if (this.nextTemplate)
		{
			this.nextTemplate.SetActive(false);
		}
		if (this.prevTemplate)
		{
			this.prevTemplate.SendMessage("UnlockBlock");
		}
		yield return null;
	}

	private IEnumerator AddBlock(GameObject obj)
	{
		this.sr.enabled = false;
		this.attach = obj;
		obj.transform.position = transform.position;
		obj.transform.localEulerAngles = transform.localEulerAngles;
		obj.GetComponent<Rigidbody2D>().fixedAngle = true;
		obj.GetComponent<Rigidbody2D>().isKinematic = true;
		if (this.nextTemplate)
		{
			this.nextTemplate.SetActive(true);
		}
		else if (this.gift != null)
		{
			// Only reached on a slot with no nextTemplate.
			this.winFX.particleSystem.Play();
			this.gift.SetActive(true);
			this.sr.enabled = false;
		}
		if (this.prevTemplate)
		{
			this.prevTemplate.SendMessage("LockBlock");
		}
		yield return null;
	}
}
