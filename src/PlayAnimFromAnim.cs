/*
 * Plays a named Animator state on the target set by SetAnimTarget, or on the Animator of this
 * object's first child.
 */
using UnityEngine;

public class PlayAnimFromAnim : MonoBehaviour 
{
	public GameObject pObjTarget;

	public void SetAnimTarget( GameObject target )
	{
		pObjTarget = target;
	}

	public void PlayAnim(string an)
	{
		pObjTarget.GetComponent<Animator>().Play(an);
	}

	public void PlayAnimInFirstChild(string an)
	{
		transform.GetChild(0).GetComponent<Animator>().Play(an);
	}
}
