/*
 * Records the starting position on Awake; OnEnd snaps the object back to it unless it is currently
 * being dragged.
 */
using UnityEngine;

public class RetourOrigine : MonoBehaviour {

	Vector3 startPos;

	void Awake()
	{
		startPos = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
	}

	public void OnEnd()
	{
		if (!this.gameObject.GetComponent<IsDragDrop> ().draging) 
		{
			this.gameObject.transform.position = startPos;
		}
	}

}
