/*
 * Keeps the sprite's starting sort order. While the parent IsDragDrop reports dragging, the order
 * rises by one every frame so the sprite climbs above others, and it drops back once the drag
 * ends. For example, starting at 3, ten dragged frames give 13, then 3 again.
 */
using UnityEngine;
using TouchScript.Gestures.Simple;

public class SetLayerOrder : MonoBehaviour {

	
	private int orderInLayer;

	void Start () {
		orderInLayer = gameObject.renderer.sortingOrder;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.GetComponentInParent<IsDragDrop>().draging == true) {
			SpriteRenderer r = gameObject.GetComponent<SpriteRenderer>();
			r.sortingOrder++;
		}
		else {
			gameObject.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
		}
	}
}
