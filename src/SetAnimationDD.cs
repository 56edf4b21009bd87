/*
 * When OnEvent is called, fires the Animator trigger named nameAnimationTrigger (Drag by default)
 * on this GameObject. The property lets other code change the name.
 */
using UnityEngine;

public class SetAnimationDD : MonoBehaviour {
	

	[SerializeField]
	private string nameAnimationTrigger = "Drag";
	
	public string NameAnimationTrigger {
		get {
			return nameAnimationTrigger;
		}
		set {
			nameAnimationTrigger = value;
		}
	}

	public void OnEvent()
	{
		gameObject.GetComponent<Animator> ().SetTrigger (nameAnimationTrigger);
	}

}
