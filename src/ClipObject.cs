/*
 * Snaps a Rangeable object that enters this trigger onto the trigger's bottom edge, centred
 * horizontally, and keeps it kinematic until it leaves. Objects being dragged, or already attached
 * to an owner, are left alone.
 */
using System;
using UnityEngine;

public class ClipObject : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		this.ComputePosition(other.gameObject);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		other.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
	}

	private void ComputePosition(GameObject pGO)
	{
		if (pGO.transform.tag.Contains("Rangeable"))
		{
			if (!pGO.GetComponent<IsDragDrop>().draging)
			{
				if (pGO.GetComponent<ObjectAttach>() == null || pGO.GetComponent<ObjectAttach>().Owner == null)
				{
					Vector3 pPos = new Vector3(this.collider2D.bounds.center.x, this.collider2D.bounds.center.y, this.gameObject.transform.position.z);
					float y = pPos.y;
					if (pGO.GetComponent<Collider2D>())
					{
						if (pGO.GetComponent<Collider2D>())
						{
							// Puts the object's collider bottom on this trigger's bottom: centre y
							// minus this trigger's half height, plus the object's half height. For
							// example, 5 − 2 + 0.5 = 3.5.
							y = y - this.collider2D.bounds.extents.y + pGO.GetComponent<Collider2D>().bounds.extents.y;
						}
						if (pGO.GetComponent<Collider2D>() is BoxCollider2D)
						{
							// Subtracts the collider's local offset so the transform, not the
							// collider centre, ends up at that height.
							y -= pGO.GetComponent<BoxCollider2D>().center.y;
						}
						else if (pGO.GetComponent<Collider2D>() is CircleCollider2D)
						{
							y -= pGO.GetComponent<CircleCollider2D>().center.y;
						}
					}
					float z = pPos.z;
					float x = pPos.x;
					pGO.transform.position = new Vector3(x, y, z);
					pGO.rigidbody2D.isKinematic = true;
				}
			}
		}
	}
}
