using UnityEngine;

public class Jetable : MonoBehaviour {

  public GameObject Spot;
	protected Vector3 initPos = Vector3.zero;

	protected void Awake () {
		//On recupère la position d'apparition si il n'y a pas de spot
		initPos = gameObject.transform.position;
	}
	
	/// <summary>
	/// The copy appears at Spot if one is set, otherwise where this object stood at Awake. It is
	/// activated even when this object is inactive.
	/// </summary>
	public void RepopOnSpot() {
		//Si on repop on veut soit un parent, soit à la position de départ
		Vector3 pos;
		if(Spot == null){
			pos = initPos;
		} else {
			pos = Spot.transform.position;
		}
		GameObject initObj = (GameObject)Instantiate(gameObject, pos, gameObject.transform.rotation);
		initObj.SetActive(true);
	}

}
