/*
 * Settings of a café object read by InteractWithSpecificItem: the items it waits for (an Animator
 * trigger of the same name is fired when one of them enters), and what happens to such an item
 * then: destroyed, hidden, or both.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptCafe2 : MonoBehaviour
{
	[Tooltip("Objets attendus : l'Animator doit avoir un trigger du même nom")]
	public List<GameObject> ItemsToWait;
	public bool MustBeDestroyed;
	public bool MustBeHidden;
}
