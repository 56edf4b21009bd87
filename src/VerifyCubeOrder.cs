using UnityEngine;

/// <summary>
/// Counts a single overlap between two renderers' bounds, taken once at Start.
/// </summary>
public class VerifyCubeOrder : MonoBehaviour {
	public GameObject objectUpon;
	private Bounds bounds1;
	private Bounds bounds2;

	public GameObject check;
	 bool oneTime=false;

	// Use this for initialization
	void Start () {
	
		bounds1=objectUpon.renderer.bounds;
		bounds2=gameObject.renderer.bounds;
	}
	
	// Update is called once per frame
	void Update () {
		// The check runs on the first frame only. Bounds taken at Start do not follow later
		// movement.
		if(!oneTime){
			if(bounds1.Intersects(bounds2)){
				Debug.Log("collision !!");
				check.GetComponent<CheckCubes>().counter+=1;
			}
			oneTime=true;
		}
	}
}
