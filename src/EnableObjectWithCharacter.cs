/*
 * Shows either pObjCochon or pObjOther, depending on which character entered. Start shows the
 * pObjOther set. CharacterEnter waits one physics step, then compares the name of
 * characterInteraction's first child with "Cochon".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableObjectWithCharacter : MonoBehaviour
{
	public List<GameObject> pObjCochon;

	public List<GameObject> pObjOther;

	public CharacterInteraction characterInteraction;

	private void Start()
	{
		foreach (GameObject go in this.pObjCochon)
		{
			go.SetActive(false);
		}
		foreach (GameObject go in this.pObjOther)
		{
			go.SetActive(true);
		}
	}

	private void SwitchObjects(string pChar)
	{
		foreach (GameObject go in this.pObjCochon)
		{
			// The match is exact and case-sensitive. Any other name shows pObjOther.
			go.SetActive(pChar == "Cochon");
		}
		foreach (GameObject go in this.pObjOther)
		{
			go.SetActive(pChar != "Cochon");
		}
	}

	private void CharacterEnter()
	{
		StartCoroutine(this.Delay());
	}

	private IEnumerator Delay()
	{
		yield return new WaitForFixedUpdate();
		this.SwitchObjects(this.characterInteraction.transform.GetChild(0).name);
	}
}
