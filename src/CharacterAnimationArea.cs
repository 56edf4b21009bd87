/*
 * While an object tagged Player with gravity above zero stays in this trigger, applies the area's
 * settings to it through its CharacterAnimationManager: an optional forced floor type, a handover
 * to a CharacterInteraction, an animation to play and the removal of held equipment.
 */
using UnityEngine;

public class CharacterAnimationArea : MonoBehaviour {


	public string animationToPlay;
	public bool UnEquipStuff;
	public CharacterInteraction characterInteraction;
	public bool ForceFloorType;
	public int floorType = -1;
		
	private CharacterAnimationManager pAnim;
	private GameObject lastChar;
	
	
	void OnTriggerStay2D(Collider2D other) {
		if (other.gameObject.tag.Contains("Player") && other.rigidbody2D.gravityScale > 0.0f){
			// The manager is cached per character, so GetComponent only runs when a different
			// character is in the trigger.
			if(lastChar != other.gameObject)
			{
				pAnim = other.gameObject.GetComponent<CharacterAnimationManager>();
				lastChar = other.gameObject;
			}
			if (pAnim.IsDraging) return;
			if(ForceFloorType){
				pAnim.FloorID = floorType;
				pAnim.animator.SetInteger("FloorType",floorType);
			}
			if(characterInteraction != null){
				characterInteraction.ActionWithCharacter(other.gameObject);
			}
			if(animationToPlay.Length > 0)
			{
				other.gameObject.GetComponent<Animator>().Play(animationToPlay);
			}
			if(UnEquipStuff && pAnim.GetEquipementName() != string.Empty)
			{
				pAnim.EquipStuff(null);
			}
		}
	}

}
