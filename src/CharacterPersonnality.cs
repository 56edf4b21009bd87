/*
 * Holds a character's liked and disliked foods, which EnterFood compares by enum name, plus an
 * instrument setting.
 */
using UnityEngine;
using System.Collections.Generic;
public class CharacterPersonnality : MonoBehaviour {


	public List<Food> foodLike;
	public List<Food> foodDislike;
	public MusicalInstrument cantPlayedInstrument;
	// Use this for initialization
	void Start () {
	
	}
}
