/*
 * Builds the snowman when the object named like ballToCollideWith overlaps this trigger and
 * ballMiddle is not being dragged. The snowman is shown and both balls are retired: drag and drop
 * is switched off through ScriptCafe, their sprites, colliders and touch are disabled, and their
 * gravity is raised to 4. Stay calls Enter, so balls dropped while already overlapping combine
 * once the drag ends.
 */
using UnityEngine;

public class SnowmanParts : MonoBehaviour {

	[SerializeField]
	private GameObject ballToCollideWith;
	[SerializeField]
	private GameObject ballBig;
	[SerializeField]
	private GameObject ballMiddle;
	[SerializeField]
	private GameObject snowman;

	void OnTriggerStay2D(Collider2D coll)
	{
		OnTriggerEnter2D (coll);
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.name == ballToCollideWith.name && !ballMiddle.GetComponent<IsDragDrop>().draging) {
			snowman.SetActive(true);
			ballBig.GetComponent<ScriptCafe>().DesactiveDragDrop();
			ballMiddle.GetComponent<ScriptCafe>().DesactiveDragDrop();
			ballBig.GetComponent<SpriteRenderer>().enabled = false;
			ballMiddle.GetComponent<SpriteRenderer>().enabled = false;
			ballBig.GetComponent<PolygonCollider2D>().enabled = false;
			ballMiddle.GetComponent<PolygonCollider2D>().enabled = false;
			ballBig.GetComponent<Rigidbody2D>().gravityScale = 4f;
			ballMiddle.GetComponent<Rigidbody2D>().gravityScale = 4f;
			ballMiddle.GetComponent<ObjectTouch>().enabled = false;
			ballBig.GetComponent<ObjectTouch>().enabled = false;
		}
	}
}
