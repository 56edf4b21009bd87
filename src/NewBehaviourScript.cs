/*
 * Turns on the renderer of Objet when an animation event calls EnableRenderer.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
	
	[Tooltip("GameObjet dont le renderer doit etre réactivé dans l'animation")]
	public GameObject Objet;
	
	public void EnableRenderer()
	{
		Objet.renderer.enabled=true;
	}
}
