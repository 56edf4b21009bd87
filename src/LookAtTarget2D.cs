/*
 * Each LateUpdate, turns this object about Z so that its up axis faces the target.
 */
using UnityEngine;

public class LookAtTarget2D : MonoBehaviour {

  public GameObject target;
  
  // Update is called once per frame
  void LateUpdate () {
    LookAt(gameObject, target);
  }

  public static void LookAt(GameObject pMove, GameObject pTarget) {
    LookAt(pMove, pTarget.transform.position);
  }

  public static void LookAt(GameObject pMove, Vector3 pTarget) {
    Vector3 vec = (pTarget - pMove.transform.position);
    // Atan2 measures from +X, and minus 90 aims +Y instead, so a target directly to the right
    // yields -90 degrees.
    float pAngle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg-90.0f;
    pMove.transform.rotation = Quaternion.AngleAxis(pAngle, Vector3.forward);
  }
}
