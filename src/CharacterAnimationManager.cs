using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;

//CharacterAnimationManager is a component of the character
//It manages the current status of the character
//It monitors collisions in order to act as a state machine
//It is the Bridge between astate machine in the animation part of the prefab and the game engine
//The game engin will tell taht the character can do a particular action
//The animator will determine what must be done in order to accet or dismiss the command and interract with the layer part
public class CharacterAnimationManager : MonoBehaviour
{
	//RefHat is the place where the prefab want to put it's costume
	public GameObject RefHat;
	//RefCarry is the place where the character want to hold the stuff
	public GameObject RefCarry;
	//Water effect shown when the character falls into water
    public GameObject FxWater;
	/// <summary>
	/// Held item attached under RefCarry; null when the hands are empty. Its name drives umbrella
	/// and furniture checks.
	/// </summary>
	private GameObject Equipement; // represent the current equipement
	
	private GameObject currentHat; //Reference to the Costume
	
	/// <summary>
	/// 0 = not stored, 1 = microwave, 2 = fridge (see SetCharacterStorageID).
	/// </summary>
	private int CharacterIsStored; //Check if character is store in frigo or microwave
	private int CharacterCostumeID; //What costume the character is wearing
	private int CharacterToolID; //Wich useable object the character is using
	private int CharacterInstrumentID; //Wich musical object the character is using
	[HideInInspector]
	public int FloorID; //Character can walk on differents floor types that has an influence on the animator (0 = default)
	
	private bool isDraging; //a flag to know if the character is manipulate by the user
	private PanGesture pGest; //The pang gesture on the character itself (the 2d box container in the children)
	private TriggerBackFromPlayer triggerPlayer;//reference to the gameObject that contain the trigger. This gameObject is get enabled only when the player touch the character.
	private SpriteRenderer _refHat;
	[HideInInspector]
	public Animator animator; //the main animator
	private CharacterPersonnality pPersonnality;
	private int nbFoodEat;
	private int layerMaskInside;
	private int layerMaskOutside;
	private int layerInside;
	/// <summary>
	/// Overwritten in Start with a third of the rigidbody's gravity scale.
	/// </summary>
	private float UmbrellaGravityCoef= 0.2f;
	private float OriginalGravity = 1.0f;
	private float lastTimeWater;
	public Collider2D lastFloor;
	public string waterTag = "Water";
	//Some get only variables
	public bool IsDraging { get{return isDraging;}}
	
	/// <summary>
	/// Empty string when no hat is worn.
	/// </summary>
	public string GetCostumeName()
	{
		if(currentHat != null) return currentHat.name;
		return string.Empty;
	}
	/// <summary>
	/// Empty string when nothing is held; callers test Contains on this, and every string contains
	/// the empty string.
	/// </summary>
	public string GetEquipementName()
	{
		if(Equipement != null)return Equipement.name;
		return string.Empty;
	}
	//Event Handling + finding commonly used components
	void OnDisable()
	{
		// Unsubscribe here so a disabled character ignores presses and releases; OnEnable adds the
		// handlers back.
		GetComponent<PressGesture>().Pressed -= tappedHandlerOn;
		GetComponent<ReleaseGesture>().Released -= tappedHandlerOff;
	}
	void Start()
	{
		pPersonnality = GetComponent<CharacterPersonnality>();
		//_refHat is the Sprite of the reference hat object that see where the hat must be on hte character (SpriteRender)
		_refHat = RefHat.GetComponent<SpriteRenderer>();
		//pGest is the pang gesture that belongs to the character, with tapped handler
		pGest = gameObject.GetComponent<PanGesture>();
		//triggerPlayer is an holder for the trigger on the character
		triggerPlayer = GetComponentInChildren<TriggerBackFromPlayer>();
		//main animator
		animator = gameObject.GetComponent<Animator> ();
		
		layerMaskOutside = LayerMask.GetMask("Grass","HouseOutside");
		layerMaskInside = LayerMask.GetMask("Grass","HouseInside","CharacterInside");
		layerInside = LayerMask.NameToLayer("CharacterInside");
		// Must be read before any umbrella is equipped, otherwise the reduced gravity would be
		// saved as the original.
		OriginalGravity = rigidbody2D.gravityScale;
		// Example: a gravity scale of 1.5 gives 0.5 while holding an umbrella.
		UmbrellaGravityCoef = OriginalGravity / 3.0f;
	}
	void OnEnable()
	{
		// OnEnable can run before Start, so animator may still be unassigned on the first enable.
		GetComponent<PressGesture>().Pressed += tappedHandlerOn;
		GetComponent<ReleaseGesture>().Released += tappedHandlerOff;
		// Re-push cached IDs, since the animator's parameters are not kept across disable and
		// enable.
		if(CharacterIsStored > 0)
			animator.SetInteger("StorageID", CharacterIsStored);
		if(CharacterInstrumentID > 0)
			animator.SetInteger("InstrumentID", CharacterInstrumentID);
		if(CharacterToolID > 0)
			animator.SetInteger("ToolID", CharacterToolID);

		if(Equipement != null)animator.SetBool("HaveStuff",true);
		if(Equipement != null) 
		{
			Animator anim = Equipement.GetComponent<Animator>();
			if(anim != null)
			{
				anim.Play("Using");
			}
		}
		
	}
	//When the character is freed, if it contain something (to store), it is stored in many game objects
	private void tappedHandlerOn(object sender, EventArgs e)
	{
		MouseDown();
	}
	private void tappedHandlerOff(object sender, EventArgs e)
	{
		MouseUp();
	}
	private void MouseUp()
	{
		if(isDraging)
		{
			animator.SetBool("Drag",false);
			isDraging = false;
		}
		// Releasing a stored character takes it out of the fridge or microwave.
		if(animator.GetInteger("StorageID") > 0)
		{
			animator.SetInteger("StorageID", 0);
			CharacterIsStored = 0;
		}
		// Physics resumes on release; ZOrder then re-sorts the character for its new position.
		rigidbody2D.isKinematic = false; 
		ZOrder.Instance.OrderOnZ(this.gameObject);
		// Assumes Equipement carries an AudioSource whenever an instrument ID is set.
		if(CharacterInstrumentID > 0)
		{
			Equipement.GetComponent<AudioSource>().mute = false;
		}
		// The umbrella's slow fall only starts when the character is let go.
		if(Equipement != null && Equipement.name.Contains("Umbrella"))
		{
			animator.SetBool("HaveAnUmbrella",true);
			rigidbody2D.gravityScale = UmbrellaGravityCoef;
		}
		else
		{
			animator.SetBool("HaveAnUmbrella",false);
		}
	}
	void MouseDown()
	{
		animator.SetBool("Drag",true);
		isDraging = true;
		animator.SetFloat("speed_vertical", 0.0f);
		// Velocity is cleared so the drag is not fighting momentum left over from the previous
		// fall.
		rigidbody2D.velocity = Vector3.zero;
		// Picking up a character pulls it out of any furniture interaction it was in.
		if(triggerPlayer != null && triggerPlayer.Owner != null)
		{
			triggerPlayer.Owner.CharacterLeaved();
			triggerPlayer.Owner = null;
		}
		if(CharacterInstrumentID > 0)
		{
			Equipement.GetComponent<AudioSource>().mute = true;
		}
		
	}


	//Main loop : when falling need to unvalidate the falling animation, commnd the movement animation, check floor type etc...
	void FixedUpdate()
	{
		if(!isDraging)
		{
			animator.SetFloat("speed_vertical", rigidbody2D.velocity.y);
			animator.SetFloat("speed_horizontal", rigidbody2D.velocity.x);
				
			// Latch IsInFallAnimation once a falling state is entered; the dispatcher returning to
			// static clears it.
			if(!animator.GetBool("IsInFallAnimation"))
			{
				if(animator.GetCurrentAnimatorStateInfo(0).IsTag("Falling") || animator.GetCurrentAnimatorStateInfo(0).IsName("Falling Dispatcher"))
				{
					animator.SetBool("IsInFallAnimation",true);
				}
			}
			else if(animator.GetCurrentAnimatorStateInfo(0).IsName("Static Dispatcher"))
			{
				animator.SetBool("IsInFallAnimation",false);
			}
			// Nearly stopped vertically (above -0.1) but outside a falling state also ends the
			// fall.
			if(rigidbody2D.velocity.y > -0.1f && animator.GetBool("IsInFallAnimation"))
			{
				if(!animator.GetCurrentAnimatorStateInfo(0).IsTag("Falling"))
				{
					animator.SetBool("IsInFallAnimation",false);
				}
			}
		}

		RaycastHit2D hit;
		// Characters inside the house only detect inside floors; outside ones detect grass and the
		// house exterior.
		if(this.gameObject.layer == layerInside)
		{
			hit = Physics2D.Raycast(transform.position,-Vector2.up, 50.0f, layerMaskInside);
		} 
		else
		{
			hit = Physics2D.Raycast(transform.position, -Vector2.up, 50.0f, layerMaskOutside);
		}
		if(hit.collider!=null)
		{
			// Solid, non-water colliders report FloorType -1; only triggers and water resolve a
			// floor ID.
			if(!hit.collider.isTrigger && hit.collider.tag != "Water" )
			{
				animator.SetInteger("FloorType",-1);
				lastFloor = null;
			}
			else if (lastFloor != hit.collider)
			{
				lastFloor = hit.collider;
				// Tag first, then layer name; -1 if neither matches a Floor enum name.
				FloorID = CharacterAnimationManager.FindValue<Floor>(hit.collider.tag);
				//If it is not found then find the layer it is on
				if(FloorID == -1)
					FloorID = CharacterAnimationManager.FindValue<Floor>(LayerMask.LayerToName(hit.collider.gameObject.layer));
				//Alway try to be on a specific floor types
				if (LayerMask.LayerToName(this.gameObject.layer).Contains("Inside"))
				{
					FloorID = (int)Floor.HouseInside;
				}
				else if(hit.transform.name == "Mud")
				{
					FloorID = (int)Floor.Mud;
				}
				animator.SetInteger("FloorType",FloorID);
			}
			animator.SetFloat("DistanceFloor",(Vector2.Distance(hit.centroid, transform.position)));
		}
		else
		{
			animator.SetInteger("FloorType",-1);
			lastFloor = null;
			// Nothing within 50 units: 200 is reported as "far", beyond any real hit distance.
			animator.SetFloat("DistanceFloor",200);
		}
	}

	//Here are all methods that monitor collision, setting the state into the animator component
	//This can be considered as a state machine manager at the top of the game engine
	//Entering trigger for the Poulet Frie game object
	private bool EnterFood(GameObject pGO)
	{
		Debug.Log ("Mange ça ! " + pGO.name);
		//in that case the character have to be animated by the animator
		//Remove the food after that
		
		int food_appreciation = 0;
		// A liked food gives 1, a disliked food -1, anything else 0; likes win if a food is in
		// both lists.
		foreach (Food fl in pPersonnality.foodLike) 
		{
			if(fl.ToString() == pGO.name)
			{
				food_appreciation = 1;
				break;
			}
		}
		if(food_appreciation == 0)
		{
			foreach (Food fl in pPersonnality.foodDislike) 
			{
				if(fl.ToString() == pGO.name)
				{
					food_appreciation = -1;
					break;
				}
			}
		}
		animator.SetInteger("Food_appreciation",food_appreciation);
		// Food is consumed whatever the appreciation.
		Destroy (pGO);
		nbFoodEat ++;
		if(triggerPlayer.Owner == null)
		{
			// Every fifth meal outside furniture plays Indigestion and resets the count.
			if(nbFoodEat >= 5){
				animator.Play("Indigestion");
				nbFoodEat = 0;
			}
			else
			{
				animator.Play("Eat_Eating");
			}
			// Returning true tells TriggerBack not to re-arm the furniture trigger.
			return false; //Dont freeze the character if this is a trigger out of it
		}
		else
		{
			animator.Play("Eat_Static_Eating");
			return true;
		}


	}
	/// <summary>
	/// Passing null unequips. Assumes every non-null item has an ObjectAttach.
	/// </summary>
	public void EquipStuff(GameObject pGO)
	{
		//some stuff can be equiped only if not already used by an other character
		ObjectAttach instrument = null;
		if(pGO != null)
		{
			instrument = pGO.GetComponent<ObjectAttach>();
			// An item already owned by another character is refused, with no state changed.
			if(instrument.Owner !=null) return; //cancel the equipement while the 2 characters holds the same object
		}
		
		//Remove the umbrella effect on the gravity
		if(Equipement != null && Equipement.name.Contains("Umbrella")){
			animator.SetBool("HaveAnUmbrella",false);
			rigidbody2D.gravityScale = OriginalGravity;
		}
		//Add the umbrella effect in the gravity
		if(pGO != null && pGO.name.Contains("Umbrella"))
		{
			animator.SetBool("HaveAnUmbrella",true);
			rigidbody2D.gravityScale = UmbrellaGravityCoef;
		}
		//remove the stuff currently held by the character
		if(Equipement != null)
		{
			CharacterToolID = 0;
			CharacterInstrumentID = 0;
			// Tool and instrument IDs are cleared before the drop; callers set the new ID after
			// this returns.
			MajAnimatorStuff();
			Equipement.transform.parent = transform.parent; 
			Equipement.SetActive(true);
			Equipement.rigidbody2D.isKinematic = false;
			Equipement.collider2D.isTrigger = false;
			ObjectAttach current = Equipement.GetComponent<ObjectAttach>();

			if(current != null)
			{
				current.Owner = null;
				current.gameObject.transform.parent = current.currentBlock.transform;
			}
			animator.SetBool("HaveStuff",false);
		}
		//Put the new stuff
		if(pGO != null)
		{
			animator.SetBool("HaveStuff",true);
			pGO.transform.parent = RefCarry.transform;
			pGO.transform.position = RefCarry.transform.position;
			pGO.transform.rotation = RefCarry.transform.rotation;
			pGO.rigidbody2D.isKinematic = true;
			pGO.collider2D.isTrigger = true;
			if(instrument != null) 
				instrument.Owner = this;
			SoundOnColliderEnter sa = pGO.GetComponent<SoundOnColliderEnter>();
			if(sa != null)
			{
				sa.OnCollisionEnter2D(null);
			}
		}
		else
		{
			CharacterToolID = 0;
			CharacterInstrumentID = 0;
			// Toggling the pan gesture a physics step later resets its state after the unequip.
			StartCoroutine(resetGesture());
			animator.Play("Static Dispatcher");
		}
		Equipement = pGO;

		if(Equipement !=null)
		{
			// The item is drawn 10 sorting orders above the character's second child, so it
			// renders in front of the body.
			ChangeObjectOrder(Equipement.transform,transform.GetChild(1).renderer.sortingOrder +10);
		}
	}
	/// <summary>
	/// Disabling and then re-enabling the gesture cancels any pan that was in progress.
	/// </summary>
	IEnumerator resetGesture()
	{
		yield return new WaitForFixedUpdate();
		pGest.enabled = false;
		//PanGesture is the "hand animation"
		pGest.enabled = true;
	}
	//Here are the change of costume etc.
	public void EquipHat(GameObject pHat)
	{
		ObjectAttach hat = null;
		if(pHat != null)
		{
			hat = pHat.GetComponent<ObjectAttach>();
			// Same ownership rule as EquipStuff: a hat worn by someone else is refused.
			if(hat.Owner != null) return; //cancel the equipement while the 2 characters holds the same object
		}
		//remove the hat currently on characters head
		if(currentHat != null)
		{
			currentHat.transform.parent = transform.parent;
			currentHat.SetActive(true);
			currentHat.GetComponent<SpriteRenderer>().enabled = true;
			currentHat.rigidbody2D.isKinematic = false;
			currentHat.collider2D.isTrigger = false;
			ObjectAttach current = currentHat.GetComponent<ObjectAttach>();

			if(current != null)
			{
				current.gameObject.transform.parent = current.currentBlock.transform;
				current.Owner = null;
			}
		}
		//put the new hat on the character
		if(pHat != null)
		{
			// The hat's own renderer is hidden; RefHat displays its sprite instead.
			pHat.GetComponent<SpriteRenderer>().enabled = false;
			pHat.transform.parent = RefHat.transform;
			pHat.transform.position = RefHat.transform.position;
			pHat.transform.rotation = RefHat.transform.rotation;
			pHat.rigidbody2D.isKinematic = true;
			pHat.collider2D.isTrigger = true;
			if(hat != null) 
				hat.Owner = this;
			_refHat.sprite = pHat.GetComponent<SpriteRenderer>().sprite;
			_refHat.enabled = true;
			SoundOnColliderEnter sa = pHat.GetComponent<SoundOnColliderEnter>();
			if(sa != null)
			{
				sa.OnCollisionEnter2D(null);
			}
		}
		else
		{
			_refHat.enabled = false;
			CharacterCostumeID = 0;
			animator.SetInteger("CostumeID",CharacterCostumeID);
			//PanGesture is the "hand animation"
			StartCoroutine(resetGesture());
			animator.Play("Static Dispatcher");
		}
		currentHat = pHat;
	}

	//Change the damned costum of the hat
	private void EnterCostume(GameObject pGO)
	{
		EquipHat (pGO);
		if(currentHat != pGO) return; //refused: owned by another character
		// FindValue gives -1 when the name is not a Hat enum member.
		CharacterCostumeID = CharacterAnimationManager.FindValue<Hat>(pGO.name);
		animator.SetInteger("CostumeID",CharacterCostumeID);
	}

	//Instrument switch
	private void EnterMusique(GameObject pGO)
	{
		EquipStuff(pGO);
		if(Equipement != pGO) return; //refused: owned by another character
		CharacterInstrumentID = CharacterAnimationManager.FindValue<MusicalInstrument>(pGO.name);
		animator.SetInteger("InstrumentID",CharacterInstrumentID);
		animator.Play ("Instrument Dispatcher");
	}
	//Tool switch
	private void EnterTool(GameObject pGO)
	{
		EquipStuff(pGO);
		if(Equipement != pGO) return; //refused: owned by another character
		CharacterToolID = CharacterAnimationManager.FindValue<Tools>(pGO.name);
		animator.SetInteger("ToolID",CharacterToolID);
		animator.Play ("Tools Dispatcher");
	}
	private void MajAnimatorStuff()
	{
		animator.SetInteger("InstrumentID",CharacterInstrumentID);
		animator.SetInteger("CostumeID",CharacterCostumeID);
		animator.SetInteger("ToolID",CharacterToolID);
	}
	//Carry Something
	private void EnterCarry(GameObject pGO)
	{
		Debug.Log ("Carry Stuff " + pGO.name);
		
		EquipStuff(pGO);
		// Reads the furniture link stored on this character's ObjectAttach by
		// CharacterInteraction.
		CharacterInteraction pMaCh = GetComponent<ObjectAttach>().pFurniture;
		if(pMaCh != null && pMaCh.isSpecialEventWithCharacterStuff && GetEquipementName().Contains(pMaCh.stuffNeeded))
		{
			pMaCh.ActionWithCharacter(gameObject);
		}
		else
			animator.Play("Carry");
	}
	//Entering the trigger point of the character by pushing its MainTrigger child
	//AnimatorValideInput is a parameter in the animation state controller !
	public void TriggerBack(GameObject coll)
	{
		bool foodTried = false;
		
		//Bathroom case : player cannot do anything
		if (FloorID == (int)Floor.Bathroom)
		{
			return;
		}
		//the parent correspond to the game object where this script is placed
		coll = coll.transform.parent.gameObject;
		//If Trigger is a specific stuff (placed on character or tablet)
		if(triggerPlayer.Owner != null)
		{
			//If (the stuff is a tag and the trigger contain this tag) or if (the stuff is not a tag and the trigger contain this substring)
			if(triggerPlayer.Owner.stuffNeeded == string.Empty || !(triggerPlayer.Owner.stuffNeededIsTag ? coll.tag.Contains(triggerPlayer.Owner.stuffNeeded) : coll.name.Contains(triggerPlayer.Owner.stuffNeeded)))
				return;
		}
		// Stored characters accept no items.
		if(CharacterIsStored > 0)
		{
			return;
		}
		if(coll.tag.Contains("Food"))
		{
			foodTried = EnterFood(coll);
		}
		else if(coll.tag.Contains("Instrument"))
		{
			EnterMusique(coll);
		}
		else if(coll.tag.Contains("Costume"))
		{
			EnterCostume(coll);
		}
		else if(coll.tag.Contains("Tool"))
		{
			EnterTool(coll);
		}
		else
		{
			EnterCarry(coll);
		}
		//If there is an event calling the character This char
		//Reinit the trigger, event if the character dont fall into it
		if(triggerPlayer.Owner != null && !foodTried)
		{
			triggerPlayer.Owner.collider2D.enabled = true;
			triggerPlayer.gameObject.SetActive(true);
		}
	}
	public void SetKinematic()
	{
		rigidbody2D.isKinematic = false;
	}
	public void Play(string pAnimName)
	{
		animator.Play (pAnimName);
	}
	//Utils Methods
	public void SetCharacterStorageID(bool isFrigo)
	{
		// 1 = microwave, 2 = fridge.
		CharacterIsStored = 1 + (isFrigo ? 1 : 0);
		animator.SetInteger("StorageID", CharacterIsStored);
		animator.Play ("Confined Dispatcher");
	}
	
	/// <summary>
	/// Recursively applies the order and the character's sorting layer to the target and every
	/// descendant.
	/// </summary>
	public void ChangeObjectOrder(Transform pTarget, int order)
	{
		if(pTarget == null)return;
		if(pTarget.renderer!= null)
		{
			pTarget.renderer.sortingOrder = order;
			pTarget.renderer.sortingLayerID = transform.GetChild(1).renderer.sortingLayerID;	
		}
		//Dont forget the children
		foreach(Transform child in pTarget)
		{
			ChangeObjectOrder (child, order);
		}
	}
	
	/// <summary>
	/// Maps an enum member name to its integer value; -1 when not found. Throws if T is not an
	/// enum.
	/// </summary>
	public static int FindValue<T>(string toFind)
	{
		if(!typeof(T).IsEnum)
		{
			throw new ArgumentException("T must be an enumerated type");
		}
		foreach(T val in System.Enum.GetValues(typeof(T))) 
		{
			if(val.ToString() == toFind)
			{
				//Hack for integer enums
				return (int)Convert.ChangeType(val, typeof(int));
			}
		}
		return -1;
	}
	void OnCollisionEnter2D(Collision2D coll)
	{
		// lastTimeWater is never assigned here, so after scene start this is true on every water
		// hit.
		if(coll.collider.tag == waterTag && lastTimeWater < Time.time)	
		{
			FxWater.SetActive(true);
			animator.Play ("Swimming");
		}
		else if(coll.collider.tag == "Mud")	
		{
			animator.Play ("Mud");
		}
	}
	public bool IsInInterraction()
	{
		return triggerPlayer.Owner != null;
	}
}
