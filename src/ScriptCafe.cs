/*
 * Drag and drop switch of an object. DesactiveDragDrop stops the player from moving it any more:
 * its pan gesture, Transformer2D and IsDragDrop are turned off, and a drag under way ends.
 * SnowmanParts calls it on the two snowballs once they have become the snowman.
 */
using UnityEngine;
using TouchScript.Behaviors;
using TouchScript.Gestures;

public class ScriptCafe : MonoBehaviour
{
	public void DesactiveDragDrop()
	{
		PanGesture pPan = GetComponent<PanGesture>();
		if (pPan != null)
			pPan.enabled = false;

		Transformer2D pTransformer = GetComponent<Transformer2D>();
		if (pTransformer != null)
			pTransformer.enabled = false;

		IsDragDrop pDrag = GetComponent<IsDragDrop>();
		if (pDrag != null)
		{
			pDrag.draging = false;
			pDrag.enabled = false;
		}
	}
}
