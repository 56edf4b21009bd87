/*
 * Copies this object's active state to pObj and pScript. Enabling it activates or enables them,
 * and disabling it does the reverse. With `reverse` set, the states are swapped. Null entries in
 * either array are skipped.
 */
using UnityEngine;

public class DisableWithMe : MonoBehaviour
{
	public bool reverse;

	public GameObject[] pObj;

	public MonoBehaviour[] pScript;

	private void OnEnable()
	{
		for (int i = 0; i < this.pObj.Length; i++)
		{
			if (this.pObj[i] != null)
			{
				this.pObj[i].SetActive(!this.reverse);
			}
		}
		for (int i = 0; i < this.pScript.Length; i++)
		{
			if (this.pScript[i] != null)
			{
				this.pScript[i].enabled = !this.reverse;
			}
		}
	}

	private void OnDisable()
	{
		for (int i = 0; i < this.pObj.Length; i++)
		{
			if (this.pObj[i] != null)
			{
				this.pObj[i].SetActive(this.reverse);
			}
		}
		for (int i = 0; i < this.pScript.Length; i++)
		{
			if (this.pScript[i] != null)
			{
				this.pScript[i].enabled = this.reverse;
			}
		}
	}
}
