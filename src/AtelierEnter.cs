/*
 * Entry of a mini-game ("atelier") scene, loaded additively by MiniGameData.StartChallenge. At
 * Start it tells MiniGameData that the mini-game has loaded, handing over the level's camera (still
 * Camera.main here, since the scene's own camera must start inactive), this scene's camera and
 * this scene's root, which MiniGameData destroys when the challenge ends.
 */
using UnityEngine;

public class AtelierEnter : MonoBehaviour
{
	[SerializeField]
	private GameObject miniGameCamera;
	[SerializeField]
	private GameObject miniGameRoot;

	public virtual void Start()
	{
		MiniGameData.Instance.ChallengeLoadingComplete(Camera.main.gameObject, miniGameCamera, miniGameRoot);
	}
}
