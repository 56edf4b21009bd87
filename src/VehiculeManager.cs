/*
 * Drives a vehicle that starts and stops on touch while a character is aboard. Starting plays the
 * on animations, turns the wheel motors on and makes the wheel and parent bodies dynamic; stopping
 * reverses this and makes them kinematic. isOn flips only when CharacterInteraction reports a
 * character inside. The character's sorting layer and order are kept in step with the vehicle,
 * using "Car" while it is inside and "CharacterOutside" once it is dragged out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class VehiculeManager : Touchable {

	
	public WheelJoint2D[] wheel;
	public string animationOn;
	public string animationOff;
	public string characterAnimationOn;
	public string characterAnimationOff;
	public Animator aniamtionTarget;
	public int vehiculeID;
	
	public CharacterInteraction pCharInt;
	
	protected bool isOn;
	
	protected virtual void Start () {
		foreach(WheelJoint2D wj in wheel){
			wj.useMotor=false;
		}
	}
	
	public override void  OnTouch ()
	{
		// The start or stop call reads isOn before ChangeVehiculeStatus flips it, so these two
		// steps must stay in this order.
		if(pCharInt.IsContainingChar){
			if (isOn)
					OnVehiculeStop ();
			else 
					OnVehiculeStart ();		
		}
			ChangeVehiculeStatus ();
	}
	 
	protected virtual void OnVehiculeStart(){
		pCharInt.Character.gameObject.GetComponent<Animator> ().Play (characterAnimationOn);
		aniamtionTarget.Play(animationOn);
			foreach(WheelJoint2D wj in wheel){
				wj.useMotor = true;
				wj.rigidbody2D.fixedAngle=false;
				wj.rigidbody2D.isKinematic = false;
				transform.parent.rigidbody2D.isKinematic = false;
			}
		}
	 protected virtual void OnVehiculeStop(){
        if (pCharInt && pCharInt.Character)
        {
			pCharInt.Character.gameObject.GetComponent<Animator> ().Play (characterAnimationOff);
		}
        aniamtionTarget.Play(animationOff);
		foreach(WheelJoint2D wj in wheel){
				wj.useMotor = false;
				wj.rigidbody2D.fixedAngle=true;
				wj.rigidbody2D.isKinematic=true;
				transform.parent.rigidbody2D.isKinematic=true;
			}
		}
	
	protected virtual void ChangeVehiculeStatus(){
		if(pCharInt.IsContainingChar)
			isOn=!isOn;
	}
	
	public void CharacterDraguedOutside(){
			OnVehiculeStop ();
			isOn = false;
		// Sorting orders are rounded down to whole hundreds by integer division, e.g. a vehicle at
		// order 1234 places the character with a base of 1200.
		if(pCharInt.Character.transform.GetChild(1).renderer.sortingOrder>1000)ZOrder.Instance.OrderInLayer(pCharInt.Character.transform,(((renderer!=null)?renderer.sortingOrder:transform.GetChild(0).renderer.sortingOrder)/100)*100,"CharacterOutside",-1);
		}
	
	public void CharacterDraguedInside(){
		StartCoroutine (DelayOrder ());
		pCharInt.Character.transform.rotation=transform.rotation;
	}
	
	 IEnumerator DelayOrder(){
		// Runs one frame step later and checks the character again, since it may have been cleared
		// in the meantime.
		yield return new WaitForEndOfFrame ();
		if(pCharInt.Character!=null){
			if(pCharInt.Character.transform.GetChild(1).renderer.sortingOrder<1000)ZOrder.Instance.OrderInLayer (pCharInt.Character.transform,(((renderer!=null)?renderer.sortingOrder:transform.GetChild(0).renderer.sortingOrder)/100)*100,"Car",1);
	    	}
	}
	
	void FixedUpdate(){
		// Whenever the character's second child leaves the "Car" sorting layer, it is reordered
		// outside at once. At the end of the frame it moves back into "Car" if its order is then
		// below 1000.
		if(pCharInt.Character!=null && pCharInt.Character.transform.GetChild(1).renderer.sortingLayerName!="Car"){
			ZOrder.Instance.OrderInLayer (pCharInt.Character.transform,(((renderer!=null)?renderer.sortingOrder:transform.GetChild(0).renderer.sortingOrder)/100)*100,"CharacterOutside",-1);
			StartCoroutine (DelayOrder ());
		}
	}
}
