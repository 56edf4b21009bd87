/*
 * On each enable, restarts the current layer-0 state at a random normalized time between 0.1 and
 * 1.
 */
using UnityEngine;

public class RandomStartAnim : MonoBehaviour
{
	void OnEnable()
	{
		Launch();
	}

	public void Launch()
	{
		Animator anim = GetComponent<Animator> ();
		if (anim) {
			anim.Play(anim.GetCurrentAnimatorStateInfo(0).nameHash, -1, Random.Range(0.1f, 1f));
		}
	}
}
