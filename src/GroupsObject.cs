/*
 * Plain data that pairs an Echaracter with an array of GameObjects.
 */
using UnityEngine;

public class GroupsObject
{
	public Echaracter character;

	public GameObject[] objects;
}
