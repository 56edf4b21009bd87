/*
 * Gives out what it holds. A touch while unlocked puts each object of ObjectsInside where the
 * distributor stands, a copy of a prefab or the object itself when it was made during the game,
 * hands it to the block above (so it is tinted and can be dropped back there), and locks the
 * distributor again; UnLock opens it for the next touch. ChristmasTree fills it with a gift it has
 * just made and unlocks and touches it when the decorations match; CheckCubes fills and touches
 * it; a gift carries one holding its present prefab, unlocked from the start, so touching the gift
 * lets a present out.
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
			// Instantiate gives a negative id: such an object (the gift just made) is handed out itself
			GameObject pNew = pObj.GetInstanceID() < 0 ? pObj : Instantiate(pObj) as GameObject;
			pNew.transform.position = transform.position;
			// Keeps the name the characters and the enums look for, without "(Clone)"
			pNew.name = pObj.name;
			if (pBlock != null)
				pBlock.AddObject(pNew);
			pNew.SetActive(true);
		}
		isLocked = true;
	}
}
