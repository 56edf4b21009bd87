/*
 * Watches the public counter, which nothing here changes, and pops one gift when it reaches
 * nbOfCubes minus one. A new GiftStd instance gets a random wrapping sprite and a single present.
 * It then replaces whatever GiftDistributor held before OnTouch is called on the distributor.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckCubes : MonoBehaviour {

	public int counter = 0;
	[SerializeField]
	private int nbOfCubes = 0;
	private bool oneTime = false;

	[SerializeField]
	GameObject[] presentList;

	//put present spawn
	[SerializeField]
	private InstantiatorOfDistributor GiftDistributor;
	[SerializeField]
	private GameObject GiftPopPosition;
	[SerializeField]
	private GameObject[] PresentList;
	[SerializeField]
	private GameObject GiftStd;
	[SerializeField]
	private Sprite[] GiftPaperList;
	int presentIndex = 0;

	void Update () 
	{
		// Checked every Update until the gift has popped once.
		if(!oneTime)
		{
			// The gift fires one below nbOfCubes. With 5 cubes it pops when counter reaches 4;
			// with the default of 0 it needs counter to reach -1.
			if(counter == nbOfCubes-1)
			{
				PopGift();
				oneTime = true;
			}
		}

	}

	void PopGift()
	{
		GameObject CurrentGift = Instantiate (GiftStd) as GameObject;
		CurrentGift.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = GiftPaperList[Random.Range(0,GiftPaperList.Length)];
		InstantiatorOfDistributor InstGift = CurrentGift.GetComponent<InstantiatorOfDistributor>();
		InstGift.ObjectsInside = new List<GameObject>(); 
		// presentIndex is never changed, so the first present is always used.
		InstGift.ObjectsInside.Add(PresentList[presentIndex]);
		if(GiftDistributor.ObjectsInside == null)
		{
			GiftDistributor.ObjectsInside = new List<GameObject>();
		}
		GiftDistributor.ObjectsInside.Clear();
		GiftDistributor.ObjectsInside.Add(CurrentGift);
		GiftDistributor.OnTouch();
	}
}
