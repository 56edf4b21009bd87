/*
 * Tests whether a screen position lands on a given object by casting a ray from the main camera
 * into 2D physics.
 */
using UnityEngine;

public class TouchHit : MonoBehaviour
{

    /// <summary>
    /// Take the mouse position, and check if the GameObject is under the mouse.
    /// The main camera compute the origin of the ray.
    /// </summary>
    /// <param name="go">The GameObject that you want to check</param>
    /// <param name="vec">the position, example : Input.mousePosition </param>
    /// <returns>If the mouse touch the gameobject</returns>
    static public bool RayHit(GameObject go, Vector3 vec)
    {
        Ray ray = Camera.main.ScreenPointToRay(vec);
        RaycastHit2D Hit = Physics2D.GetRayIntersection(ray); 
        // Only the first collider hit counts: a collider in front of go, or no hit at all, gives
        // false.
        if (Hit.collider && Hit.collider.gameObject == go)
            return true;

        return false;
    }

}
