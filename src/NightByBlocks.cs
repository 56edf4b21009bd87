/*
 * Day and night of one block. The block registers itself with GSeason when it wakes in the scene,
 * and GSeason then hands it the colour of the hour (SwitchColor) and switches the lamps of its
 * houses (BlocksLights, every ChangeLight under the block). The objects of the block are those given
 * to AddObject (blockTest, StoreObjects, VegetablePoper, spawners): each one gets the block's colour
 * on its renderers, the way ChangeLight tints a room, except while a room or a character has it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NightByBlocks : MonoBehaviour
{
	private List<GameObject> blockObjects;
	private List<ChangeLight> blocksLights;
	private Color blockColor;

	public List<ChangeLight> BlocksLights
	{
		get { return blocksLights; }
	}

	/// <summary>
	/// Runs once, from Unity or from an AddObject that came first (StoreObjects fills its storage in
	/// its own Awake, which may run before this one).
	/// </summary>
	void Awake()
	{
		if (blockObjects != null)
			return;
		blockObjects = new List<GameObject>();
		// Lamps of seasonal houses that are hidden now are switched too
		blocksLights = new List<ChangeLight>(GetComponentsInChildren<ChangeLight>(true));
		blockColor = GSeason.Instance.IsNight ? GSeason.Instance.LightOutsideByNight : GSeason.Instance.LightByDay;
		GSeason.Instance.ReferenceNewBlock(this);
	}

	/// <summary>
	/// The object now belongs to this block: its ObjectAttach.currentBlock points here, an object
	/// with no parent (a new spawn) is put under the block so it is shown and hidden with it, and
	/// it takes the block's colour.
	/// </summary>
	public void AddObject(GameObject pObj)
	{
		if (blockObjects == null)
			Awake();

		if (!blockObjects.Contains(pObj))
			blockObjects.Add(pObj);

		ObjectAttach pAttach = pObj.GetComponent<ObjectAttach>();
		if (pAttach != null)
			pAttach.currentBlock = this;

		if (pObj.transform.parent == null)
			pObj.transform.parent = transform;

		Tint(pObj);
	}

	/// <summary>
	/// GSeason gives LightOutsideByNight when night starts and LightByDay when day comes back.
	/// </summary>
	public void SwitchColor(Color pColor)
	{
		blockColor = pColor;
		for (int pI = 0; pI < blockObjects.Count; pI++)
		{
			// Eaten or destroyed objects are dropped from the list
			if (blockObjects[pI] == null)
			{
				blockObjects.RemoveAt(pI);
				pI--;
			}
			else
			{
				Tint(blockObjects[pI]);
			}
		}
	}

	private void Tint(GameObject pGo)
	{
		// Dans une pièce, c'est la lumière de la pièce qui compte ; porté, c'est celle du personnage
		ObjectAttach pAttach = pGo.GetComponent<ObjectAttach>();
		if (pAttach != null && (pAttach.Room != null || pAttach.Owner != null))
			return;
		ChangeColor(pGo, blockColor);
	}

	/// <summary>
	/// Same rules as ChangeLight.OnChange: LighterThanNight objects and their children keep their
	/// colour, DiplayDuringNight ones are only shown at night, the rest is tinted with its children.
	/// </summary>
	private void ChangeColor(GameObject pGo, Color pColor)
	{
		if (pGo.tag == "LighterThanNight")
			return;
		if (pGo.tag == "DiplayDuringNight")
		{
			pGo.SetActive(GSeason.Instance.IsNight);
			return;
		}
		if (pGo.renderer != null)
			pGo.renderer.material.color = pColor;

		foreach (Transform pTr in pGo.transform)
		{
			ChangeColor(pTr.gameObject, pColor);
		}
	}
}
