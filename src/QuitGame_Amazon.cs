/*
 * Escape toggles the popup and flips the active state of each object in objToDeactive. Reactive
 * repeats the same toggle, and QuitGame closes the application.
 */
using UnityEngine;

public class QuitGame_Amazon : MonoBehaviour {

	public GameObject popUp;
	public GameObject[] objToDeactive;

	void LateUpdate ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && popUp != null) 
		{
			ChangeState();
		}
	}

	void ChangeState()
	{
		if (popUp.activeSelf) 
		{
			popUp.SetActive (false);
		} 
		else 
		{
			popUp.SetActive (true);
		}

		foreach(GameObject g in objToDeactive)
		{
			if(g!=null)
			{
				if(g.activeSelf)
					g.SetActive(false);
				else
					g.SetActive(true);
			}
		}
	}

	public void QuitGame()
	{
		Application.Quit ();
		Debug.Log ("Application quit !");
	}

	public void Reactive()
	{
		ChangeState ();
	}
}
