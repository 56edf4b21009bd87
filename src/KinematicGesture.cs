using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;

/// <summary>
/// Needs a Rigidbody2D and a Collider2D on the same object.
/// </summary>
public class KinematicGesture : MonoBehaviour
{
  void OnEnable()
  {
    if (GetComponent<SimplePanGesture>() != null)
      GetComponent<SimplePanGesture>().StateChanged += GestureStateChanged;
  }
 
  void OnDisable()
  {
    if (GetComponent<SimplePanGesture>() != null)
      GetComponent<SimplePanGesture>().StateChanged -= GestureStateChanged;
  }
 
  // En fonction de si on est en touch ou non on change l'état de l'object en rigidbody pour satisfaire les event
  void FixedUpdate()
  {
    // This undoes the gesture's change on the next physics step. Bodies with mass 10000 or more
    // stay kinematic and trigger.
    if (GetComponent<Rigidbody2D>().isKinematic == true && GetComponent<Rigidbody2D>().mass < 10000) {
      GetComponent<Rigidbody2D>().isKinematic = false;
      GetComponent<Collider2D>().isTrigger = false;
    }
  }
 
  /// <summary>
  /// Any state change of the gesture makes the body kinematic and a trigger. The check skips bodies
  /// that are already kinematic.
  /// </summary>
  private void GestureStateChanged(object sender, System.EventArgs e)
  {
    //On rend l'object kinematic et trigger pendant le geste
    if(GetComponent<Rigidbody2D>().isKinematic == false) {
      GetComponent<Rigidbody2D>().isKinematic = true;
      GetComponent<Collider2D>().isTrigger = true;
    }
  }
}
