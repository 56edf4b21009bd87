/*
 * Moves characters and objects between inside and outside physics layers as they enter or leave
 * this trigger, switches their sprites' sorting layers to match, and asks ZOrder to reorder them.
 * Entering only counts while HouseOpen is true; leaving always counts, except on the "Car" layer.
 * Anything being dragged or held by an owner gets the "DragnDrop" sorting layer instead. Layer
 * numbers are looked up once and shared by all instances.
 */
using UnityEngine;

public class inside_outsideDetector : MonoBehaviour {
	
	[HideInInspector]
	public bool HouseOpen=false;
	
	/// <summary>
	/// -1 means not looked up yet; the first Start fills all seven fields.
	/// </summary>
	private static int charInside=-1;
	private static int charOutside=-1;
	private static int objInside=-1;
	private static int objOutside=-1;
	private static int defaultOutside=-1;
	private static int defaultInside=-1;
	private static int carLayer=-1;

	private void Start () {
		if(charInside==-1){
			charInside=LayerMask.NameToLayer("CharacterInside");
			charOutside=LayerMask.NameToLayer("CharacterOutside");
			
			objInside=LayerMask.NameToLayer("ObjetsInside");
			objOutside=LayerMask.NameToLayer("ObjectOutside");
			
			defaultOutside=LayerMask.NameToLayer("DefaultOutside");
			defaultInside=LayerMask.NameToLayer("DefaultInside");
			
			carLayer=LayerMask.NameToLayer("Car");
		}
	}
	
	private void OnTriggerEnter2D(Collider2D other) {
		GoInside(other.gameObject);
	}
	
	void OnTriggerExit2D(Collider2D other) {
		if(other.gameObject.layer==carLayer)return;
		if (other.gameObject.layer == charInside) {
			// A character leaving gets DragnDrop sorting while dragged or owned and calls
			// RoomRelease(false); objects below pass true.
			ReplaceRecurciveLayer(other.gameObject, other.gameObject.layer, charOutside,(other.gameObject.GetComponent<ObjectAttach>().IsDraging||(other.gameObject.GetComponent<ObjectAttach>().Owner!=null))?"DragnDrop":"CharacterOutside");
			other.gameObject.GetComponent<ObjectAttach>().RoomRelease(false);
			
		} else if (other.gameObject.layer == objInside) {
			ReplaceRecurciveLayer(other.gameObject, other.gameObject.layer, objOutside,(other.gameObject.GetComponent<ObjectAttach>().IsDraging||(other.gameObject.GetComponent<ObjectAttach>().Owner!=null))?"DragnDrop":"ObjectOutside");
			other.gameObject.GetComponent<ObjectAttach>().RoomRelease(true);
		} else if (other.gameObject.layer == defaultInside) {
			ReplaceRecurciveLayer(other.gameObject, other.gameObject.layer, defaultOutside,null);
		}
		ZOrder.Instance.OrderOnZ(other.gameObject);
	}
	

	
	public void ChangeColor(GameObject pGo, Color pColorTarget ) {
		SpriteRenderer pSR=pGo.GetComponent<SpriteRenderer>();
		if(pSR!=null){
			pSR.color=pColorTarget;
		}
		// Tints every SpriteRenderer in the tree, depth first.
		foreach (Transform t in pGo.transform) {
			ChangeColor(t.gameObject,pColorTarget);
		}
		
		
	}
	
	public void ReplaceRecurciveLayer(GameObject pMain, int layerOrigin, int layerDest,string sortinglayerName) {
		// Only objects still on layerOrigin change layer, so children on other layers keep theirs.
		// Every SpriteRenderer in the tree still gets the sorting layer when a name is given,
		// while null leaves sorting layers alone.
		if(pMain.layer==layerOrigin) pMain.layer=layerDest;
		SpriteRenderer pSR=pMain.GetComponent<SpriteRenderer>();
		if(pSR!=null && sortinglayerName!=null){
			pSR.sortingLayerName=sortinglayerName;
		}
		foreach (Transform t in pMain.transform) {
			ReplaceRecurciveLayer(t.gameObject,layerOrigin,layerDest,sortinglayerName);
		}
	}
	
	private void GoInside(GameObject pGO){
		if(!HouseOpen)return;
		if(pGO.layer==charOutside){
			ObjectAttach previousOwner=pGO.GetComponent<ObjectAttach>();
			if(previousOwner==null)return;
			ReplaceRecurciveLayer(pGO,pGO.layer,charInside,previousOwner.IsDraging?"DragnDrop":"CharacterInside");
			ZOrder.Instance.OrderOnZ(pGO);
		}else if(pGO.layer==objOutside){
			ObjectAttach previousOwner=pGO.GetComponent<ObjectAttach>();
			if(previousOwner==null)return;
			
			ReplaceRecurciveLayer(pGO,pGO.layer,objInside,previousOwner.IsDraging?"DragnDrop":"ObjetsInside");
			ZOrder.Instance.OrderOnZ(pGO);
		}else if(pGO.layer==defaultOutside){
			// Hitting a default-outside child retries with its parent, so the owning character or
			// object is the one moved inside.
			GoInside(pGO.transform.parent.gameObject);
		}
	}
}
