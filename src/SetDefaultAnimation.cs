/*
 * On each enable, cross-fades the target's Animator into the state animationName with a very short
 * 0.01 transition. If target or its Animator is missing, it only logs a warning.
 */
using UnityEngine;

public class SetDefaultAnimation : MonoBehaviour {

	public string animationName = null;
	
	public GameObject target = null;

	void OnEnable () {
		if (target == null) {
			Debug.LogWarning("Target isn't define");
			return;
		}

		if(target.GetComponent<Animator>() != null)
		{
			target.GetComponent<Animator>().CrossFade(animationName, 0.01f);
		}
		else
			Debug.LogWarning("No Animator component in " + target.name);
	}
}
