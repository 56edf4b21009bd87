/*
 * On collision with the player, untags waterBlock and plays Swimming_Alt on the player. The player
 * leaving the trigger tags waterBlock Water again.
 */
using UnityEngine;

public class PlayerSwim : MonoBehaviour {

	[SerializeField]
	GameObject waterBlock;

	void OnCollisionEnter2D( Collision2D coll )
	{
		if(coll.collider.tag == "Player")
		{
			waterBlock.tag = "Untagged";
			coll.gameObject.GetComponent<Animator>().Play("Swimming_Alt");
		}
	}

	void OnTriggerExit2D( Collider2D coll ) {
		if(coll.gameObject.tag == "Player")
		{
			waterBlock.tag = "Water";
		}
	}
}
