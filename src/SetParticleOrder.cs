/*
 * At start, puts this object's particle renderer on sorting layer layerName at order sortingOrder,
 * so particles sort like sprites.
 */
using UnityEngine;

public class SetParticleOrder : MonoBehaviour 
{
	private Renderer rend;
	public int sortingOrder;
	public string layerName ;

	// Use this for initialization
	void Start () 
	{
		rend = gameObject.particleSystem.renderer;
		rend.sortingLayerName = layerName;
		rend.sortingOrder = sortingOrder;
	}
}
