using UnityEngine;

public class InteractWithSpecificItem : MonoBehaviour {

	//this script must be Attach to an object which child is triggerable
	
	public void OnTriggerEnter2D(Collider2D other)
	{
		// The Animator needs a trigger named exactly like the item's game object, or SetTrigger
		// has no effect.
		if(this.gameObject.GetComponent<ScriptCafe2>().ItemsToWait.Contains(other.gameObject))
		{
		// on fait un trigger, il faut en creer un du meme nom et appeler la transition dans le bon etat pint of cocoa
		// exe ... Any state --> pintOfCocoa HasExit
		 this.gameObject.GetComponent<Animator>().SetTrigger(other.gameObject.GetGameObjectName());
		 // Both options can apply. Destroy takes effect at the end of the frame, so deactivating
		 // the item afterwards still runs.
		 if(this.gameObject.GetComponent<ScriptCafe2>().MustBeDestroyed)
		 {
			Object.Destroy(other.gameObject);
		 }
		 if(this.gameObject.GetComponent<ScriptCafe2>().MustBeHidden)
		 {
			other.gameObject.SetActive(false);
		}
		}
	}
}
