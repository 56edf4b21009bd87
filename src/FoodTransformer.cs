/*
 * The magic of an appliance (DoorElectronicFurniture calls it at the end of its cycle): the item
 * lying in it is swapped for its transformed form, e.g. a raw chicken for a fried one. rawFoods and
 * transformedFoods are read side by side: an item named like rawFoods[i] becomes a copy of
 * transformedFoods[i]. The copy takes the item's place as StoreObjects stores a new object: same
 * block, same storage, same room, same size. Anything else (a character, an item with no entry)
 * stays as it is.
 */
using UnityEngine;

public class FoodTransformer : MonoBehaviour
{
	public GameObject[] rawFoods;
	public GameObject[] transformedFoods;

	/// <summary>
	/// pObj must lie in a Rangement (its ObjectAttach.Storage); it is then the new object.
	/// </summary>
	public void MagicFoodTransformer(ref GameObject pObj)
	{
		for (int i = 0; i < rawFoods.Length; i++)
		{
			if (rawFoods[i].name == pObj.name)
			{
				pObj = Swap(pObj, transformedFoods[i]);
				return;
			}
		}
	}

	private GameObject Swap(GameObject pOld, GameObject pPrefab)
	{
		ObjectAttach pAttach = pOld.GetComponent<ObjectAttach>();
		Rangement pStorage = pAttach.Storage;
		NightByBlocks pBlock = pAttach.currentBlock;
		LightDetector pRoom = pAttach.Room;
		Vector3 pScale = pOld.transform.localScale;

		GameObject pNew = Instantiate(pPrefab, pOld.transform.position, pOld.transform.rotation) as GameObject;
		pNew.name = pPrefab.name;

		//On retire l'ancien
		pStorage.Release(pOld);
		if (pRoom != null)
			pRoom.Release(pOld);
		Destroy(pOld);

		//On range le nouveau à sa place
		if (pBlock != null)
			pBlock.AddObject(pNew);
		pStorage.TriggerBack(pNew, true);
		pNew.transform.localScale = pScale;
		if (pRoom != null)
			pRoom.AddObjectInRoom(pNew);

		return pNew;
	}
}
