/*
 * Registers its object with the nearest NightByBlocks above it in the hierarchy, then removes only
 * this component.
 */
using UnityEngine;
public class blockTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		NightByBlocks bloc = null;
		for(Transform t = transform;bloc==null && t != null ;bloc = GetComponentInParent<NightByBlocks>(),t = t.parent) {
		}
		
		if(bloc!=null)
			bloc.AddObject(gameObject);
		
		Object.Destroy(this);
	}
}
