/*
 * ActionDisable turns off each component named in pComponents on this object. Names that give no
 * Behaviour are skipped.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour
{
	public string[] pComponents;

	private void ActionDisable()
	{
		foreach (string componentName in this.pComponents)
		{
			Behaviour b = GetComponent(componentName) as Behaviour;
			if (b != null)
			{
				b.enabled = false;
			}
		}
	}
}
