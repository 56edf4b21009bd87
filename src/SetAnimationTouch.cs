/*
 * Each touch flips an open flag and drives an Animator. In trigger mode it fires a trigger;
 * otherwise it sets a bool holding the flag. The Animator comes from animationTarget, or from this
 * object when none is set.
 */
using UnityEngine;

public class SetAnimationTouch : Touchable {

    private Animator pAnim;

    [SerializeField]
    private GameObject animationTarget;

    private bool val = false;

    public bool isTrigger = true;

    [SerializeField]
    private string nameAnimationTrigger = "Click";

    public string NameAnimationTrigger
    {
        get
        {
            return nameAnimationTrigger;
        }
        set
        {
            nameAnimationTrigger = value;
        }
    }

    public GameObject AnimationTarget
    {
        get
        {
            return animationTarget;
        }
        set
        {
            animationTarget = value;
        }
    }

    /// <summary>
    /// True after an odd number of touches. It flips in trigger mode too.
    /// </summary>
    public bool IsOpen {
        get {
            return val;
        }
    }

    public override void OnTouch()
    {
		val = !val; 
		if (isTrigger) {
						pAnim.SetTrigger (nameAnimationTrigger);
				} else {
						pAnim.SetBool (nameAnimationTrigger, val);
				}
    }

	void Start()
	{
        if (animationTarget == null)
        {
            animationTarget = gameObject;
        }

        pAnim = animationTarget.GetComponent<Animator>();
	}

	protected override void OnEnable () {
		base.OnEnable ();
		// pAnim is still null on the first enable because Start runs later. After that, the stored
		// flag is written back so the bool matches it again.
		if (pAnim != null && !isTrigger) {
						pAnim.SetBool(nameAnimationTrigger, val);
		}
	}
}
