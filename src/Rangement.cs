/*
 * Stores objects dropped on a container. TriggerBack admits a candidate through CheckContainable,
 * parents it here with its physics frozen, and UpdateObjectPosition lays every stored item out
 * inside the BoxCollider2D. Release and ReleaseCharacter undo this. Enabling or disabling the
 * container mirrors its active state onto the stored items, all through the shared objetsRanges
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rangement : MonoBehaviour
{

	public bool isLarge;
	public bool isRack;
	public bool isObjectAllow = true;
	public int numberOfObjects;
	public bool isCharacterAllow;
	public bool turnLargeObjects;
	public bool dontComputeObjectPosition;
	bool characterInside;

	protected bool dontMove;

	string rangeableCheck;

	List<GameObject> objetsRanges = new List<GameObject>();
	BoxCollider2D coll2D;


	protected void Awake()
	{
		objetsRanges = new List<GameObject>();
		// Tags are matched with Contains, so a large container's "Rangeable" also matches tags
		// containing "RangeableSmall".
		if (isLarge)
			rangeableCheck = "Rangeable";
		else 
			rangeableCheck = "RangeableSmall";

		coll2D = GetComponent<BoxCollider2D> ();
	}

	public bool CheckContainable(GameObject obj)
	{
		if ((obj.tag.Contains (rangeableCheck) && isObjectAllow) || (isCharacterAllow && !characterInside && obj.tag.Contains("Player"))) 
		{
			// numberOfObjects caps the count; with 0, nothing is ever admitted.
			if (objetsRanges.Count < numberOfObjects)
				return true;
		}
		return false;
	}

	public virtual bool TriggerBack(GameObject coll, bool isParentColl=false)
	{
		// The caller normally passes a child collider, so the candidate is that collider's parent
		// object.
		if (!isParentColl) {
			coll = coll.transform.parent.gameObject;
		}
		bool success = false;
		if (CheckContainable(coll)) 
		{
			coll.transform.parent = this.gameObject.transform;
			if(coll.rigidbody2D != null)
				coll.rigidbody2D.isKinematic = true;
			objetsRanges.Add(coll);
			coll.collider2D.isTrigger = true;

			ObjectAttach oa = coll.GetComponent<ObjectAttach>();
			if(oa != null)
			{
				oa.Storage = this;
			}
			coll.transform.eulerAngles = Vector3.zero;
			if (turnLargeObjects && !coll.tag.Contains ("Small")) {
				coll.transform.eulerAngles = Vector3.forward*90;
			}
			UpdateObjectPosition();
			success = true;


			if(isCharacterAllow && !characterInside && coll.tag.Contains("Player"))
			{
				characterInside = true;
			}


			SoundOnColliderEnter soce = coll.GetComponent<SoundOnColliderEnter>();
			if(soce)
			{
				// Passing null plays the item's enter sound as if it had collided.
				soce.OnCollisionEnter2D(null);
			}
		}
		// Runs even when nothing was admitted, laying the items out again after the next physics
		// step.
		StartCoroutine (DelayUpdate ());
		return success;
	}

	public void UpdateObjectPosition()
	{
		if (dontMove) {
			return;
		}
		for (int i =0; i<objetsRanges.Count; i++) 
		{
			Vector3 posCenter = new Vector3(coll2D.bounds.center.x, coll2D.bounds.center.y, this.gameObject.transform.position.z);
			float posy = posCenter.y;

			// Each item rests on the container bottom: centre y minus the box half-height plus the
			// item's half-height, less its collider offset.
			if(objetsRanges[i].GetComponent<Collider2D>() != null)
			{
				if(objetsRanges[i].GetComponent<Collider2D>() != null)
					posy = posy - coll2D.bounds.extents.y + objetsRanges[i].GetComponent<Collider2D>().bounds.extents.y;

				if(objetsRanges[i].GetComponent<Collider2D>() is BoxCollider2D)
					posy -= objetsRanges[i].GetComponent<BoxCollider2D>().center.y;
				else if(objetsRanges[i].GetComponent<Collider2D>() is CircleCollider2D)
					posy -= objetsRanges[i].GetComponent<CircleCollider2D>().center.y;
			}

			float posz = posCenter.z;
			// Each item's z drops by 1/numberOfObjects more than the last; with 4 slots the
			// offsets are -0.25, -0.5, -0.75.
			posz -= ((i+1)*(1.0f/numberOfObjects));
			float posx = posCenter.x;
			if(isRack && objetsRanges.Count > 0)
			{
				// Racks spread items across the box. With half-width e = 2 and 3 items, the step
				// is 1.5e/3 = 1, starting at -e/2, so the x offsets are -1, 0, 1.
				posx += i*((coll2D.bounds.extents.x + coll2D.bounds.extents.x/2) / (objetsRanges.Count)) - (coll2D.bounds.extents.x-coll2D.bounds.extents.x/2);
			}
			objetsRanges[i].transform.position = new Vector3(posx, posy, posz);

			// Every stored item needs an OrderMe component. The layer name passed depends on
			// whether the container is tagged Rangement&Outside.
			if (this.gameObject.tag == "Rangement&Outside") 
			{
				objetsRanges[i].GetComponent<OrderMe>().ReplaceRecurciveLayer(objetsRanges[i], objetsRanges[i].layer, this.gameObject.layer, "CharacterOutside");
			}
			else 
			{
				objetsRanges[i].GetComponent<OrderMe>().ReplaceRecurciveLayer(objetsRanges[i], objetsRanges[i].layer, this.gameObject.layer, "HouseFurniture");
			}

			if(dontComputeObjectPosition)
			{
				objetsRanges[i].transform.localPosition = -Vector3.forward;
			}
		}
	}

	public virtual void Release( GameObject target)
	{
		ObjectAttach oa = target.GetComponent<ObjectAttach>();
		// Released items go back to their ObjectAttach's current block, or else to the container's
		// parent.
		if(oa!=null && oa.currentBlock!=null)
			target.transform.parent = target.GetComponent<ObjectAttach>().currentBlock.transform;
		else
			target.transform.parent = this.gameObject.transform.parent;
		objetsRanges.Remove (target);
		UpdateObjectPosition ();
		target.collider2D.isTrigger = false;
		if(target.rigidbody2D != null)
			target.rigidbody2D.isKinematic = false;


		if(isCharacterAllow && characterInside && target.tag.Contains("Player"))
		{
			characterInside = false;
		}

	}

	void OnDisable()
	{
		if (objetsRanges != null) 
		{
			for( int i = 0; i < objetsRanges.Count; ++i )
			{
				if(objetsRanges[i] != null )
					objetsRanges[i].SetActive(false);
			}
		}
	}

	void OnEnable()
	{
		if (objetsRanges != null) 
		{
			for( int i = 0; i < objetsRanges.Count; ++i )
			{
				if(objetsRanges[i] != null )
					objetsRanges[i].SetActive(true);
			}
			StartCoroutine (DelayUpdate ());
		}
	}

	public GameObject GetObject(int idObject)
	{
		if (objetsRanges != null && objetsRanges.Count > idObject) 
		{
			return objetsRanges[idObject];
		}
		return null;
	}

	IEnumerator DelayUpdate()
	{
		yield return new WaitForFixedUpdate ();
		UpdateObjectPosition ();
	}

	public void ReleaseCharacter()
	{
		foreach(GameObject g in objetsRanges)
		{
			if(g.tag.Contains("Player"))
			{
				Release(g);
				// Release removes the item from objetsRanges, so the loop must stop before the
				// enumerator sees the changed list.
				break;
			}
		}
	}
}
