/*
 * Parallax of the village background. The scrollers (Scroller2, MoveSmoothCamera2,
 * CameraGoToHouse) move the camera and pass the opposite of that move to ChangePosX, which shifts
 * background by that x times speed. The background follows the camera with the scroller, so a
 * speed below 1 leaves it trailing behind the blocks: with speed 0.5 a camera move of 1 carries it
 * only 0.5 across the world.
 */
using UnityEngine;

public class BackGroundMovement : MonoBehaviour
{
	public Transform background;

	[Tooltip("Part du déplacement appliquée au fond (0.5 par défaut)")]
	public float speed = 0.5f;

	public void ChangePosX(float x)
	{
		background.position = new Vector3(background.position.x + x * speed,
		                                  background.position.y,
		                                  background.position.z);
	}
}
