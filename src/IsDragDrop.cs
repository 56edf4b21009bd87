using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;

/// <summary>
/// Tracks whether the object is being dragged and, while it is, keeps it under the first active
/// touch of its PanGesture or SimplePanGesture.
/// </summary>
public class IsDragDrop : MonoBehaviour {

  //Sert juste à visualisé si on drag & drop ou non
  [Tooltip("Booleen pour savoir si l'objet est porte ou pas")]
  public bool draging = false;
  public bool setOnCursor = false;

  PanGesture pgest;
  SimplePanGesture psgest;

  /// <summary>
  /// PanGesture is used when both gestures exist. OnDisable checks in the same order so it
  /// unsubscribes from the same gesture.
  /// </summary>
  public void OnEnable() {
    if(GetComponent<PanGesture>()!=null) {
      GetComponent<PanGesture>().PanStarted += DragStart;
      GetComponent<PanGesture>().PanCompleted += DragComplete;
    } else if(GetComponent<SimplePanGesture>()!=null) {
      GetComponent<SimplePanGesture>().PanStarted += DragStart;
      GetComponent<SimplePanGesture>().PanCompleted += DragComplete;
    }
    //Si on a un PanGesture present, on l'utilisera pour la position
    pgest = GetComponent<PanGesture>();
    psgest = GetComponent<SimplePanGesture>();
  }
  public void OnDisable() {
    if(GetComponent<PanGesture>()!=null) {
      GetComponent<PanGesture>().PanStarted -= DragStart;
      GetComponent<PanGesture>().PanCompleted -= DragComplete;
    } else if(GetComponent<SimplePanGesture>()!=null) {
      GetComponent<SimplePanGesture>().PanStarted -= DragStart;
      GetComponent<SimplePanGesture>().PanCompleted -= DragComplete;
    }
  }

  public void DragStart(object obj, System.EventArgs e) {
    draging = true;
  }

  public void DragComplete(object obj, System.EventArgs e) {
    /*Le déplacement est terminé alors on arrete de faire ce qu'on vient de faire*/
    draging = false;
  }

  private void Update() {
    //Si on est en draging, on envoie en pos le point de l'endroit ou la tap
    if(draging) {
      MoveCursor();
    }
  }

  private void MoveCursor() {
    //Lock l'object sur le curseur
    Vector2 vec2Pos = Vector2.zero;
    // If both gestures exist, PanGesture supplies the position.
    if(pgest != null && pgest.ActiveTouches.Count > 0) 
      vec2Pos = pgest.ActiveTouches[0].Position;
    else if(psgest != null && psgest.ActiveTouches.Count > 0) 
      vec2Pos = psgest.ActiveTouches[0].Position;

    Vector3 vecPos = Camera.main.ScreenToWorldPoint(vec2Pos);
    // Keeps the object's own depth, so only x and y follow the finger.
    vecPos.z = gameObject.transform.position.z;
    gameObject.transform.position = vecPos;
  }
}
