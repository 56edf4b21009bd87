using UnityEngine;

public class Jeter : MonoBehaviour {
 
  /// <summary>
  /// Stays fires every physics step. Only objects whose tag contains Food, that carry IsDragDrop
  /// and are no longer held, are swallowed.
  /// </summary>
  public void OnTriggerStay2D( Collider2D other ) {

    //Scipt en 2D sur le jeté, faut un collider2D.istrigger = true
    // et un rigidbody2

    //On veut que la poubelle prenne en considération uniquement les Food
    if(other.gameObject.tag.Contains("Food")) {
      //On ne veut pas poser sur la poubelle
      if(other.gameObject.GetComponent<IsDragDrop>() == null || other.gameObject.GetComponent<IsDragDrop>().draging)
        return;

      GetComponent<Animator>().SetTrigger("Click");
      Destroy(other.gameObject);
    }
  }
}
