/*
 * Gives out what it holds. A touch while unlocked makes a copy of each object of ObjectsInside
 * where the distributor stands, hands it to the block above (so it is tinted and can be dropped
 * back there), and locks the distributor again; UnLock opens it for the next touch. ChristmasTree
 * fills it with a gift and unlocks and touches it when the decorations match; CheckCubes fills and
 * touches it; a gift carries one holding its present, unlocked from the start, so touching the
 * gift lets the present out.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstantiatorOfDistributor : Touchable
{
	public List<GameObject> ObjectsInside;

	[Tooltip("Verrouillé : un toucher ne donne rien tant que UnLock n'a pas été appelé")]
	[SerializeField]
	private bool isLocked = false;

	public void UnLock()
	{
		isLocked = false;
	}

	/// <summary>
	/// An empty distributor stays as it is, so touching it before it is filled does not lock it.
	/// </summary>
	public override void OnTouch()
	{
		if (isLocked || ObjectsInside == null || ObjectsInside.Count == 0)
			return;

		NightByBlocks pBlock = GetComponentInParent<NightByBlocks>();
		foreach (GameObject pObj in ObjectsInside)
		{
			GameObject pNew = Instantiate(pObj, transform.position, pObj.transform.rotation) as GameObject;
			// Keeps the name the characters and the enums look for, without "(Clone)"
			pNew.name = pObj.name;
			if (pBlock != null)
				pBlock.AddObject(pNew);
			pNew.SetActive(true);
		}
		isLocked = true;
	}
}
