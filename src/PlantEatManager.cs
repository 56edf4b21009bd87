/*
 * Lets a plant eat food that is dropped into its trigger. The Animator on the parent object tracks
 * whether food is in range. A released draggable food item is destroyed, fires Eat, and the flag
 * is cleared after delayEnd seconds.
 */
using UnityEngine;
using System.Collections;

public class PlantEatManager : MonoBehaviour
{
	private TriggerBackFromPlayer triggerPlayer;

	[HideInInspector]
	public Animator animator;
	PlantEatManager plant;

	private float delayEnd = 0.6f;

	void Start ()
	{
		animator = transform.parent.gameObject.GetComponent<Animator>();
	}

	void OnTriggerStay2D ( Collider2D other )
	{
		if (other.gameObject.tag.Contains("Food") && other.gameObject.name != "Heart")
		{
			animator.SetBool("IsFoodInRange", true);
			IsDragDrop d = other.gameObject.GetComponent<IsDragDrop>();
			// Food that is still being dragged, or that has no IsDragDrop, only raises the
			// in-range flag and is not eaten.
			if(d!=null && !d.draging)
			{
				Destroy(other.gameObject);
				animator.SetTrigger("Eat");
				StartCoroutine(End());
			}
		}
	}

	void OnTriggerExit2D ( Collider2D other )
	{
		if (other.gameObject.tag.Contains("Food") && other.gameObject.name != "Heart")
		{
			animator.SetBool("IsFoodInRange", false);
		}
	}

	IEnumerator End()
	{
		yield return new WaitForSeconds(delayEnd);
		animator.SetBool("IsFoodInRange", false);
	}
}
