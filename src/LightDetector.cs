using System.Collections.Generic;
using UnityEngine;

public class LightDetector : MonoBehaviour {
	
  private ChangeLight pChangeLight;
  private List<GameObject> temporyObjects;

  public List<GameObject> TemporyObjects {
    get { return temporyObjects; }
  }

  public ChangeLight changeLight {
    get { return pChangeLight; }
  }


  // Use this for initialization
  private void Start () {
    // ChangeLight is searched from the parent down, so the detector needs a parent.
    pChangeLight = transform.parent.GetComponentInChildren<ChangeLight>();

    if(temporyObjects == null)
      temporyObjects = new List<GameObject>();
  }

  /// <summary>
  /// Runs on every physics step while overlapping. The Contains check keeps repeats out.
  /// </summary>
  private void OnTriggerStay2D(Collider2D coll) {
    AddObjectInRoom(coll.gameObject);
  }

  public void AddObjectInRoom( GameObject pObj ) {

    ObjectAttach objCompo = pObj.GetComponent<ObjectAttach>();

    // Another script can call this before Start has run, so the list is created here.
    if (temporyObjects == null)
      Start();

    //Si l'object n'a pas de script, on zape
    //Si il a déjà l'objet dans sa liste, on le zape
    //Si il figure dans la room with il doit, on le zape pour pas le changer
    //Si on est pas déposé on z'appe
    //Si on est en train de drag, on zape, ca evite le freeze quand on drdr
    //On change pas quand on est sur une storagetype de vegetable poper
    if (objCompo == null || temporyObjects.Contains(pObj) || objCompo.Owner != null || objCompo.IsDraging || objCompo.Storage is VegetablePoper)
      return;

    //Si on avait une ancienne appartenance, on la retire
    if (objCompo.Room != null) objCompo.Room.Release(pObj);

    // An object belongs to one room at a time. The old room releases it first, which resets its
    // colour to the daylight value.
    objCompo.Room = this;

    pChangeLight.ChangeColorWithLight(pObj);
    temporyObjects.Add(pObj);
  }

  //Si on release un object, il faut qu'il récupère la couleur à l'heure
  public void Release( GameObject pGo ) {
    // Sets the colour back to the current daylight value.
    temporyObjects.Remove(pGo);
    ///On a sortit l'object
    pChangeLight.OnChange(pGo, GSeason.Instance.LightByDay);
  }

  ///On refresh tous les objects qui sont dans la room
  public void Refresh() {
    pChangeLight.ChangeColorWithLight(temporyObjects);
  }

  //On refresh un seul objet
  public void Refresh( GameObject pGo ){
    pChangeLight.ChangeColorWithLight(pGo);
  }
  
}
