/*
 * A slot that holds one object at a time. An allowed object, matched by name against possible,
 * that rests in its trigger without being dragged is snapped to the slot's position and made
 * kinematic. The slot's collider is then switched off. When that object is dragged again, Update
 * turns the collider back on so the exit trigger can fire and free the slot.
 */
using UnityEngine;

public class SetObj : MonoBehaviour {

	public GameObject[] possible;
	
	public GameObject obj;

	private Collider2D thisColl;

	private IsDragDrop objDrag;

	void Start()
	{
		thisColl = GetComponent<Collider2D> ();

	}
	void Update ()
	{
		if (obj == null)
						return;
		if (objDrag.draging) {
						thisColl.enabled = true;
				}

	}

	/// <summary>
	/// Lifts the current object by one unit and frees the slot, then tries to seat newObj, which
	/// must have a Collider2D.
	/// </summary>
	public void PushNewObj(GameObject newObj)
	{
		if (obj != null) {
						obj.transform.position = new Vector3 (obj.transform.position.x,
                                                          obj.transform.position.y + 1,
						                                      obj.transform.position.z);
						
						OnTriggerExit2D(obj.GetComponent<Collider2D>());
				}
		OnTriggerStay2D (newObj.GetComponent<Collider2D> ());
	}

	public string GetObjName()
	{
		if (obj)
			return obj.name;
		else
			return null;
	}

	private bool CanSet(string name)
	{
		foreach (GameObject item in possible) {
						if (item.name == name)
				return true;
				}
		return false;
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.gameObject == obj) {
						thisColl.enabled = true;
						obj.rigidbody2D.isKinematic = false;
						obj = null;
						objDrag = null;
				
				}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		OnTriggerStay2D (coll);
	}

	void OnTriggerStay2D(Collider2D coll) {

		// Nothing is seated while the slot is full, the name is not allowed or the object is still
		// being dragged. Every candidate needs an IsDragDrop.
		if (obj != null || !CanSet(coll.name) || coll.GetComponent<IsDragDrop>().draging)
						return;

		obj = coll.gameObject;
		coll.rigidbody2D.isKinematic = true;
		coll.transform.position = transform.position;
		objDrag = coll.GetComponent<IsDragDrop> ();

		thisColl.enabled = false;
	}

}
