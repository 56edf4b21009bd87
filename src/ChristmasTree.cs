/*
 * Dresses a tree whose decorations each show one sprite from a shared pool, and rewards the player
 * for matching them. Start gives each decoration a random sprite. ChangeDecoration, reached when a
 * decoration is touched, moves that decoration to the next sprite and rechecks the whole set. When
 * all decorations show the same sprite, a wrapped gift holding a random present goes through
 * GiftDistributor and the star is shown; otherwise the star is hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChristmasTree : MonoBehaviour
{
	[SerializeField]
	private Sprite[] ChristmasDecorations;

	[SerializeField]
	private GameObject[] Decorations;

	/// <summary>
	/// Per decoration, the index into ChristmasDecorations that it currently shows. This array runs
	/// parallel to Decorations.
	/// </summary>
	private int[] CurrentDecoration;

	[SerializeField]
	private InstantiatorOfDistributor GiftDistributor;

	[SerializeField]
	private GameObject GiftPopPosition;

	[SerializeField]
	private GameObject TreeStar;

	[SerializeField]
	private GameObject[] PresentList;

	[SerializeField]
	private GameObject GiftStd;

	[SerializeField]
	private Sprite[] GiftPaperList;

	[SerializeField]
	private Sprite[] GiftPaperDestroyList;

	private void Start()
	{
		this.TreeStar.SetActive(false);
		this.CurrentDecoration = new int[this.Decorations.Length];
		for (int i = 0; i < this.CurrentDecoration.Length; i++)
		{
			this.CurrentDecoration[i] = UnityEngine.Random.Range(0, this.ChristmasDecorations.Length);
			this.Decorations[i].GetComponent<SpriteRenderer>().sprite = this.ChristmasDecorations[this.CurrentDecoration[i]];
		}
	}

	public void ChangeDecoration(GameObject decoration)
	{
		int decorationId;
		// Finds the index of the touched decoration by reference in Decorations.
		for (decorationId = 0; decorationId < this.Decorations.Length && this.Decorations[decorationId] != decoration; decorationId++)
		{
		}
		// Cycles with wrap-around. For example, with 3 sprites, index 2 becomes (2 + 1) % 3 = 0.
		this.CurrentDecoration[decorationId] = (this.CurrentDecoration[decorationId] + 1) % this.ChristmasDecorations.Length;
		this.Decorations[decorationId].GetComponent<SpriteRenderer>().sprite = this.ChristmasDecorations[this.CurrentDecoration[decorationId]];
		this.CheckSameDecoration();
	}

	/// <summary>
	/// Looks for the first index that differs from index 0. For example, [1,1,2] stops at 2, which
	/// differs from [0], so the star is removed. For [1,1,1] the target stays 1, so a gift pops. A
	/// single decoration always counts as a match.
	/// </summary>
	private void CheckSameDecoration()
	{
		int currentTarget = this.CurrentDecoration[0];
		for (int i = 1; i < this.CurrentDecoration.Length; i++)
		{
			if (this.CurrentDecoration[i] != currentTarget)
			{
				currentTarget = this.CurrentDecoration[i];
				break;
			}
		}
		if (currentTarget == this.CurrentDecoration[0])
		{
			this.PopGift();
		}
		else
		{
			this.RemoveDecoration();
		}
	}

	private void RemoveDecoration()
	{
		this.TreeStar.SetActive(false);
	}

	/// <summary>
	/// Builds a gift from GiftStd. One random paperId picks both the wrapping sprite and the sprite
	/// that ChangeSpriteAndDestroyOnTouch switches to, so GiftPaperList and GiftPaperDestroyList
	/// are read as parallel arrays.
	/// </summary>
	private void PopGift()
	{
		GameObject present = Instantiate(this.GiftStd) as GameObject;
		int paperId = UnityEngine.Random.Range(0, this.GiftPaperList.Length);
		present.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = this.GiftPaperList[paperId];
		present.GetComponent<ChangeSpriteAndDestroyOnTouch>().futureSprite = this.GiftPaperDestroyList[paperId];
		InstantiatorOfDistributor instantiatorOfDistributor = present.GetComponent<InstantiatorOfDistributor>();
		instantiatorOfDistributor.ObjectsInside = new List<GameObject>();
		instantiatorOfDistributor.ObjectsInside.Add(this.PresentList[UnityEngine.Random.Range(0, this.PresentList.Length)]);
		if (this.GiftDistributor.ObjectsInside == null)
		{
			this.GiftDistributor.ObjectsInside = new List<GameObject>();
		}
		// Clearing first leaves this new present as the distributor's only content.
		this.GiftDistributor.ObjectsInside.Clear();
		this.GiftDistributor.ObjectsInside.Add(present);
		// The distributor is unlocked and then touched, so it hands out the present at once.
		this.GiftDistributor.UnLock();
		this.GiftDistributor.OnTouch();
		this.TreeStar.SetActive(true);
	}
}
