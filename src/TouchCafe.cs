/*
 * Inspector front end for touch feedback. At Start it adds a squash, rotation, sound or animation
 * component for each enabled flag and copies the matching settings into it. Any combination of the
 * four can be active on one object. Values changed after Start are not passed on, because the
 * added components are configured only once. Squash and rotation act on target when it is set,
 * otherwise on this object.
 */
using UnityEngine;

[RequireComponent(typeof(TouchScript.Gestures.PressGesture))]
public class TouchCafe : MonoBehaviour
{
    /// <summary>
    /// Must keep the same member order as SquashTouch.MouvementType, because InitSquash converts
    /// between the two by numeric value.
    /// </summary>
    public enum MouvementType { XY, OnlyX, OnlyY };

    // SquashTouch
    [SerializeField]
    public bool useSquash;
    [SerializeField]
    public MouvementType typeMouvement;
    [SerializeField]
    public float elasticitySquash = 2;
    [SerializeField]
    public Vector2 amplitudeMinSquach = Vector2.one * 0.9f;
    [SerializeField]
    Vector2 amplitudeMaxSquach = Vector2.one;

    // RotateTouch
    [SerializeField]
    public bool useRotation;
    [SerializeField]
    public float elasticityRotation = 2;
    [SerializeField]
    public float amplitudeRotation = 50f;
    [SerializeField]
    public bool switchValue = true;

    // TargetForScalingAnims
    [SerializeField]
    public GameObject target;

    // PlayAudioTouch
    [SerializeField]
    public bool useSound;
    [SerializeField]
    public bool computeSound = true;
    [SerializeField]
    public AudioClip sound;

    // SetAnimationTouch
    [SerializeField]
    public bool useAnim;
    [SerializeField]
    public GameObject animationTarget;
    [SerializeField]
    public string animName = "Click";
    /// <summary>
    /// Copied to SetAnimationTouch.isTrigger; animName becomes the animation trigger name.
    /// </summary>
    [SerializeField]
    public bool AnimeisTrigger = true;

    void Start()
    {
        if (useSquash)
            InitSquash();

        if (useRotation)
            InitRotation();

        if (useSound)
            InitSound();

        if (useAnim)
            InitAnimationTrigger();

    }

    void InitSquash()
    {
        SquashTouch pSquash = gameObject.AddComponent<SquashTouch>();
        pSquash.amplitudeMin = amplitudeMinSquach;
        pSquash.amplitudeMax = amplitudeMaxSquach;
        pSquash.Elasticity = elasticitySquash;
        pSquash.Target = (target == null) ? gameObject : target;
        pSquash.typeDeMouvement = (SquashTouch.MouvementType)typeMouvement;

    }
    void InitRotation()
    {
        RotateTouch pRotateTouch = gameObject.AddComponent<RotateTouch>();
        pRotateTouch.elasticity = elasticityRotation;
        pRotateTouch.amplitude = amplitudeRotation;
        pRotateTouch.Target = (target == null) ? gameObject : target;
        pRotateTouch.SwitchEveryTouch = switchValue;

    }
    void InitSound()
    {
        gameObject.AddComponent<PlayAudioTouch>().clip = sound;
        // AudioBank is added only when missing, so an existing one is reused and only has
        // computeVolume set.
        if (gameObject.GetComponent<AudioBank>() == null)
            gameObject.AddComponent<AudioBank>();

        gameObject.GetComponent<AudioBank>().computeVolume = computeSound;
    }
    void InitAnimationTrigger()
    {
        SetAnimationTouch pAnimationTrigger = gameObject.AddComponent<SetAnimationTouch>();
        pAnimationTrigger.isTrigger = AnimeisTrigger;
        pAnimationTrigger.AnimationTarget = animationTarget;
        pAnimationTrigger.NameAnimationTrigger = animName;
    }
}
