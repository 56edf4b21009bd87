/*
 * Turns this object into a spot that can hold a character. ActionWithCharacter moves and reparents
 * the character and plays its entry animation, using a special one when its held equipment name
 * contains stuffNeeded. It also disables this collider, sends an optional message to ActionTarget
 * and moves the character to another layer. CharacterLeaved undoes this and sends the matching
 * leave message. pChar links the two calls, and OnEnable replays the entry for a character that is
 * still held.
 */
using UnityEngine;

public class CharacterInteraction : MonoBehaviour
{
	
	public Transform positionOfEvent;
	public bool changeRotation=false;
	public bool changePosition=true;
	public string animationName;
	public bool isSpecialEventWithCharacterStuff=false;
	public string specialAnimationName;
	public string stuffNeeded;
	public string AnimationOnObjectWhenPlayerEnter;
	public string AnimationOnObjectWhenPlayerLeave;
	public bool stuffNeededIsTag = false;
	public string ActionWhenPlayerEnter;
	public string ActionWhenPlayerLeave;
	public string ActionWhenPlayerEnterWithStuff;
	public string ActionWhenPlayerLeaveWithStuff;
	public GameObject ActionTarget;

	public GameObject objectTarget;
	
	public bool ForceNewLayer;
	public string NewLayer;
	private int newLayerVal;
	
	private Animator animator;
	private GameObject pChar;
	private ObjectAttach pCharAttach; //We will turn on and off the acc


	public Transform Character
	{
		get
		{
			if(pChar != null) return pChar.transform;
			return null;
		}
	}


	void Start()
	{
		if(objectTarget == null)
		{
			objectTarget = this.gameObject;
		}
		animator = objectTarget.GetComponent<Animator>();
		if(ForceNewLayer)
		{
			newLayerVal = LayerMask.NameToLayer(NewLayer);
		}
	}

	public bool IsContainingChar{get{return pChar!=null;}}

	void OnEnable()
	{
		//If the object is destroyed the character leave the place and must return "at home"
		//Else it will be put back in position and redo its animation.
		if(pChar != null)
		{
			ActionWithCharacter(pChar);
		}
	}

	/// <summary>
	/// The character needs ObjectAttach, CharacterAnimationManager and OrderMe components, and
	/// positionOfEvent must be set whenever changePosition or changeRotation is true.
	/// </summary>
	public void ActionWithCharacter(GameObject pCharacter)
	{
		pChar = pCharacter;
		pCharAttach = pChar.GetComponent<ObjectAttach>();
		bool IsSpecialActionWithStuff = false;
		// This back-link is what CharacterAnimationManager.EnterCarry reads to run this spot's
		// special action when the right stuff is carried.
		pCharAttach.pFurniture = this;
		CharacterAnimationManager charAnim = pChar.GetComponent<CharacterAnimationManager>();
		if (changePosition) pChar.transform.position = positionOfEvent.position;
		if(changeRotation) pChar.transform.rotation = positionOfEvent.rotation;
		if(isSpecialEventWithCharacterStuff && charAnim.GetEquipementName().Contains(stuffNeeded))
		{
			charAnim.Play(specialAnimationName);
			IsSpecialActionWithStuff = true;
		}
		else
		{
			charAnim.Play(animationName);
		}
		if(AnimationOnObjectWhenPlayerEnter != null && AnimationOnObjectWhenPlayerEnter.Length > 0)
		{
			animator.Play (AnimationOnObjectWhenPlayerEnter);
		}
		//Character in temporary position -> The character must come back inside ACC once th action has been done
		pChar.transform.parent = this.gameObject.transform;
		
		// The collider stays off until CharacterLeaved turns it back on.
		collider2D.enabled = false;
		if(IsSpecialActionWithStuff && ActionTarget != null && ActionWhenPlayerEnterWithStuff != null && ActionWhenPlayerEnterWithStuff.Length > 0)
		{
			ActionTarget.SendMessage(ActionWhenPlayerEnterWithStuff);
		}
		else if(ActionTarget != null && ActionWhenPlayerEnter != null && ActionWhenPlayerEnter.Length > 0)
		{
			ActionTarget.SendMessage(ActionWhenPlayerEnter);
		}

		// The scope passed to ReplaceRecurciveLayer is Car only when newLayerVal equals the Car
		// layer, and HouseFurniture otherwise.
		string layerScope = "HouseFurniture";
		if(newLayerVal == LayerMask.NameToLayer("Car"))
		{
			layerScope = "Car";
		}
		// Moves the character from its current layer to the forced layer, or to this object's
		// layer when ForceNewLayer is false.
		pCharacter.GetComponent<OrderMe>().ReplaceRecurciveLayer(pCharacter, pCharacter.layer, ForceNewLayer ? newLayerVal : this.gameObject.layer , layerScope);
	}
	
	public void CharacterLeaved()
	{
		// Returns at once when no character is held, so a second call does nothing.
		if(!IsContainingChar)return;
		CharacterAnimationManager charAnim = pChar.GetComponent<CharacterAnimationManager>();
		if(AnimationOnObjectWhenPlayerLeave != null && AnimationOnObjectWhenPlayerLeave.Length > 0)
		{
			animator.Play (AnimationOnObjectWhenPlayerLeave);
		}
		
		//Return the character inside the CAC parent before jumping away
		if(pChar)
			pChar.transform.parent = pChar.GetComponent<ObjectAttach>().currentBlock.transform;
		// The with-stuff message is chosen only if the equipment name still contains stuffNeeded
		// at leave time. Otherwise the plain leave message is sent, if one is set.
		if(isSpecialEventWithCharacterStuff && charAnim.GetEquipementName().Contains(stuffNeeded) && ActionTarget != null && ActionWhenPlayerLeaveWithStuff!= null && ActionWhenPlayerLeaveWithStuff.Length > 0)
		{
			ActionTarget.SendMessage(ActionWhenPlayerLeaveWithStuff);
		}
		else if(ActionTarget != null && ActionWhenPlayerLeave != null && ActionWhenPlayerLeave.Length > 0)
		{
			ActionTarget.SendMessage(ActionWhenPlayerLeave);
		}
		if(pCharAttach)
			pCharAttach.pFurniture = null;
		pChar = null;
		pCharAttach = null;
		// With both references cleared and the collider back on, the spot can take a character
		// again.
		collider2D.enabled = true;
		
	}
	public void PlayAnimation(string anim)
	{
		if(anim.Length > 0 && animator != null)animator.Play(anim);
	}
	
}
