/*
 * Holds back the base touch reaction until release, and skips it if a pan started in between, so a
 * drag leaves the object alone. OnTouch only clears the moved flag, and the pan gesture sets it.
 * The release gesture then runs the base touch, enables and notifies toEnable, and shows
 * ObjectToEnable.
 */
using UnityEngine;

// Change the sprite and destroy if the user tap, else do nothing//
public class ChangeSpriteAndDestroyOnReleaseWithoutMovement : ChangeSpriteAndDestroyOnTouch 
{
	public MonoBehaviour toEnable;
	
	//for the DraggableChaperon
	public GameObject ObjectToEnable; 
	
	private bool moved;	
	
	protected override void OnEnable()
	{
		base.OnEnable();
		if(GetComponent<TouchScript.Gestures.ReleaseGesture>() != null)
		{
			GetComponent<TouchScript.Gestures.ReleaseGesture>().Released += tappedHandlerEnd;		
		}
		
		if(GetComponent<TouchScript.Gestures.PanGesture>() != null)
		{			
			((TouchScript.Gestures.Simple.SimplePanGesture)GetComponent<TouchScript.Gestures.PanGesture>()).PanStarted += tappedHandlerMove;		
		}
		
		// Both extras stay off until a tap reveals them.
		if(toEnable != null)
			toEnable.enabled = false;
		
		if(ObjectToEnable != null && ObjectToEnable.activeInHierarchy)
			ObjectToEnable.SetActive(false);
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		if(GetComponent<TouchScript.Gestures.ReleaseGesture>() != null)
		{
			// Unsubscribing here keeps a disabled object from reacting to later releases.
			GetComponent<TouchScript.Gestures.ReleaseGesture>().Released -= tappedHandlerEnd;		
		}
		
		if(GetComponent<TouchScript.Gestures.PanGesture>() != null)
		{			
			((TouchScript.Gestures.Simple.SimplePanGesture)GetComponent<TouchScript.Gestures.PanGesture>()).PanStarted -= tappedHandlerMove;		
		}		
	}
	
	public override void OnTouch()
	{
		moved = false;
	}
	
	
	protected void tappedHandlerMove(object sender, System.EventArgs e)
	{
		Movement();
	}
	
	#region MOVE FUNCTION
	
	
	private void Movement()
	{
		if(!moved)
			moved = true;
	}
	
	#endregion
	
	protected void tappedHandlerEnd(object sender, System.EventArgs e)
	{
		OnRelease();
	}
	
	private void OnRelease()
	{
		//In this function we call the function OnTouch if we haven t moved
		if(!moved)
		{
			base.OnTouch();
			
			if(toEnable != null)
			{
				toEnable.enabled = true;
				toEnable.SendMessage("OnTouch");
			}
			
			if(ObjectToEnable != null)
				ObjectToEnable.SetActive(true);
			
		}	
	}		
}
