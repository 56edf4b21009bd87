using UnityEngine;

public class DisableObject : MonoBehaviour
{
	public string[] pComponents;

	/// <summary>
	/// Disables each listed component found on this object by type name; names not found are
	/// ignored.
	/// </summary>
	private void ActionDisable()
	{
		string[] array = this.pComponents;
		for (int i = 0; i < array.Length; i++)
		{
			Behaviour b = base.GetComponent(array[i]) as Behaviour;
			if (b != null)
			{
				b.enabled = false;
			}
		}
	}
}
