/*
 * Sets the IsFoodInRange animator flag on each CharacterAnimationManager found at Start while that
 * character is within 5 units of this object. It clears the flag when the character moves out of
 * range, and for all characters when this object is disabled or destroyed.
 */
using UnityEngine;

public class FoodWaiting : MonoBehaviour {

	private CharacterAnimationManager [] characters;
	private bool [] inOut;
	private float distance = 5.0f;

	void Start () 
	{
		characters = FindObjectsOfType<CharacterAnimationManager>();
		inOut = new bool[characters.Length];

		for(int i = 0; i < inOut.Length; i++)
		{
			inOut[i] = false;
		}
	}
	void FixedUpdate()
	{
		for(int j = 0; j < inOut.Length; j++)
		{
			CharacterAnimationManager cAnim = characters[j];
			if(Vector2.Distance(transform.position, cAnim.transform.position) <= distance)
			{	
				if(!cAnim.animator.GetBool("IsFoodInRange"))
				{
					cAnim.animator.SetBool("IsFoodInRange",true);
					// inOut records only the flags this object switched on, so a flag already set
					// by another food is not cleared here when the character walks away.
					inOut[j] = true;
				}
			}
			else if(inOut[j] && (Vector2.Distance(transform.position, cAnim.transform.position) > distance))
			{
				cAnim.animator.SetBool("IsFoodInRange",false);
				inOut[j] = false;
			}
		}
	}
	void OnDisable()
	{
		foreach(CharacterAnimationManager cAnim in characters)
			if(cAnim != null && cAnim.animator != null)
				cAnim.animator.SetBool("IsFoodInRange",false);
	}
	void OnDestroy()
	{
		foreach(CharacterAnimationManager cAnim in characters)
			if(cAnim != null && cAnim.animator != null)
				cAnim.animator.SetBool("IsFoodInRange",false);
	}

}
