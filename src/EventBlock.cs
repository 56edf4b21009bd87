/*
 * Serializable Unity data pairing a prefab and integer position with an inclusive day-month range.
 */
using UnityEngine;

[System.Serializable]
public class EventBlock  {

	public GameObject prefab;
	public int position;
	[Tooltip("This Day will be include")]
	public int dayBegin;
	public int monthBegin;

	[Tooltip("; This Day will be include")]
	public int dayEnd;
	public int monthEnd;
	
}
