using UnityEngine;

public class KeepFXDirection : MonoBehaviour {
	
  [Tooltip("Au choix : Up - Down - Forward")]
  [SerializeField] string direction;

	/// <summary>
	/// The rotation is rewritten every frame so a turning parent can't turn the effect. Any other
	/// direction value leaves it alone.
	/// </summary>
	void Update () {

    //On a certain effet qui doit bougé uniquement en X. Intéret des effets de vagues, de petes

    if(direction == "Up") {
      gameObject.transform.eulerAngles = Vector3.up;
    }
    else if(direction == "Down") {
      gameObject.transform.eulerAngles = Vector3.down;
    }
    else if(direction == "Forward") {
      gameObject.transform.eulerAngles = Vector3.forward;
    }
	}
}
