/*
 * Fills a popup for entry id: it hides the logo shown last and shows logos[id]. Title and
 * description come from the arrays at that same index.
 */
using UnityEngine;

public class PopupInAppManager : MonoBehaviour {

	[SerializeField]
	TextMesh title;
	[SerializeField]
	TextMesh description;
	[SerializeField]
	string[]descriptionPack;
	[SerializeField]
	string[]titlePack;
	[SerializeField]
	string[]blockID;

	[SerializeField]
	GameObject[]logos;

	int prev;

	public void SetInApp(int id)
	{
		logos[prev].SetActive(false);
		logos[id].SetActive(true);
		description.text = descriptionPack[id];
		title.text = titlePack[id];
		prev=id;
	}

}
