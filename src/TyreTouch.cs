/*
 * While the tyre is pressed, its sway stops and DragScroll2 takes over. On release the sway
 * resumes, dragging is switched off and CircularMovement.begin on sphereTyre is cleared.
 */
using UnityEngine;
using TouchScript.Gestures;

public class TyreTouch : ExtendedTouchable
{
    [SerializeField]
    GameObject sphereTyre;

	void Start ()
    {
    }

    public override void OnTouch()
    {
        sphereTyre.GetComponent<TyreRotation>().enabled = false;
        gameObject.GetComponent<DragScroll2>().enabled = true;
    }
    public override void OnRelease()
    {
        sphereTyre.GetComponent<TyreRotation>().enabled = true;
        gameObject.GetComponent<DragScroll2>().enabled = false;
        sphereTyre.GetComponent<CircularMovement>().begin = false;
    }
}
