/*
 * While this object's own IsDragDrop reports dragging, its sprite sorts at the fixed orderToBe.
 * Otherwise it goes back to the order read at start. The value is set, not added, so it stays the
 * same across frames.
 */
using UnityEngine;
using TouchScript.Gestures.Simple;

public class SetSpecificLayerOrder : MonoBehaviour {
	
	
	private int sortingOrder;
	
	public int orderToBe;
	
	void Start () {
		sortingOrder = gameObject.renderer.sortingOrder;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.GetComponent<IsDragDrop>().draging == true) {
			gameObject.GetComponent<SpriteRenderer>().sortingOrder = orderToBe;
		}
		else {
			gameObject.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
		}
	}
}
