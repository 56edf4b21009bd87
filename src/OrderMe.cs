/*
 * Keeps a draggable sprite's Unity layer, sorting layer and z position in step with where it sits
 * and whether it is held. Gesture start and end events set a drag flag, hide or show a child named
 * "Heart", and call Order. Order remaps house layers to object or character layers, rewrites the
 * sorting layer down the hierarchy, then asks ZOrder to set z. Layer numbers are looked up by name
 * once and cached in static fields shared by every instance, and release writes back the gravity
 * scale read in Start.
 */
using UnityEngine;
using System.Collections;
using TouchScript.Behaviors;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using TouchScript.Hit;

public class OrderMe : MonoBehaviour {

	public bool isObject = false;
	public bool isChar = false;
	public bool IsDraging{ get { return isDraging; } }
	private bool isDraging = false;
	
	private float gravityScale;

	/// <summary>
	/// -1 marks a layer not yet looked up, and it is also what LayerMask.NameToLayer returns for an
	/// unknown name.
	/// </summary>
	private static int objectInside = -1;
	private static int charInside = -1;
	private static int objectOutside = -1;
	private static int charOutside = -1;

	private static int furniture = -1;
	private static int houseOutside = -1;

	private static int car = -1;

	private Transform myHeart;

	[HideInInspector]
	public bool putInFirstPlanOnDrag = true;

	void OnEnable()
	{ 
		// Only one gesture pair is wired, checked in this order: press plus release, then pan,
		// then simple pan; OnDisable repeats the same order so the same pair is unsubscribed.
		if (GetComponent<PressGesture>() != null && GetComponent<ReleaseGesture>() != null) {
			GetComponent<PressGesture>().Pressed += tappedHandler;
			GetComponent<ReleaseGesture>().Released += tappedHandlerEnd;
		} else if (GetComponent<PanGesture>() != null) {
			GetComponent<PanGesture>().PanStarted += tappedHandler;
			GetComponent<PanGesture>().PanCompleted += tappedHandlerEnd;
		} else if(GetComponent<SimplePanGesture>() != null)
		{
			GetComponent<SimplePanGesture>().PanStarted += tappedHandler;
			GetComponent<SimplePanGesture>().PanCompleted += tappedHandlerEnd;
		}
	}

	void Start () {

		myHeart = transform.FindChild ("Heart");

		if (GetComponent<PanGesture>() != null) {
			GetComponent<PanGesture>().PanStarted += tappedHandler;
		}

		// Only objectInside is tested, so all seven lookups run together on the first Start of any
		// instance.
		if (objectInside == -1) {
			objectInside = LayerMask.NameToLayer("ObjetsInside");
			objectOutside = LayerMask.NameToLayer("ObjectOutside");
			charInside = LayerMask.NameToLayer("CharacterInside");
			charOutside = LayerMask.NameToLayer("CharacterOutside");
			furniture = LayerMask.NameToLayer("HouseInside");
			houseOutside = LayerMask.NameToLayer("HouseOutside");
            car = LayerMask.NameToLayer("Car");
        }

		// A flag left false in the Inspector is inferred from the starting layer; a flag already
		// true is never cleared here.
		if (!isObject) {
			if (gameObject.layer == objectInside || gameObject.layer == objectOutside) {
				isObject = true;
			}
		}

		if (!isChar) {
			if (gameObject.layer == charOutside || gameObject.layer == charInside) {
				isChar = true;
			}
		}

		isDraging = false;

		if (isObject || isChar) {
			if(rigidbody2D != null)
			{
				gravityScale = rigidbody2D.gravityScale;
			}
		}

		// Calling Order here gives the object its layer, sorting layer and z before any gesture
		// arrives.
		Order ();
	}

	void OnDisable()
	{ 
		if (GetComponent<PressGesture>() != null && GetComponent<ReleaseGesture>() != null) {
			GetComponent<PressGesture>().Pressed -= tappedHandler;
			GetComponent<ReleaseGesture>().Released -= tappedHandlerEnd;
		} else if (GetComponent<PanGesture>() != null) {
			GetComponent<PanGesture>().PanStarted -= tappedHandler;
			GetComponent<PanGesture>().PanCompleted -= tappedHandlerEnd;
		} else if(GetComponent<SimplePanGesture>() != null)
		{
			GetComponent<SimplePanGesture>().PanStarted -= tappedHandler;
			GetComponent<SimplePanGesture>().PanCompleted -= tappedHandlerEnd;
		}
	}

	/// <summary>
	/// Clearing the drag flag before Order lets the sorting layer revert from "DragnDrop" to the
	/// layer's own name.
	/// </summary>
	void tappedHandlerEnd(object sender, System.EventArgs e) {

		if(myHeart != null)
		{
			myHeart.gameObject.SetActive(true);
		}


		if (isDraging) {
			isDraging = false;
		}

		Order ();

		if(isObject || isChar)
		{
			if(rigidbody2D != null)
			{
				rigidbody2D.gravityScale = gravityScale;
			}
		}
	}

	/// <summary>
	/// The flag is set before Order so the hierarchy moves to the "DragnDrop" sorting layer at
	/// gesture start.
	/// </summary>
	void tappedHandler(object sender, System.EventArgs e) {
		if(myHeart != null)
		{
			myHeart.gameObject.SetActive(false);
		}
		isDraging = true;
		Order ();
	}
	
	/// <summary>
	/// Only objects whose layer equals layerOrigin change layer, but every SpriteRenderer in the
	/// hierarchy gets the sorting layer name whatever its layer.
	/// </summary>
	public void ReplaceRecurciveLayer(GameObject pMain, int layerOrigin, int layerDest, string sortinglayerName)
	{
		if (pMain.layer == layerOrigin) {
			pMain.layer = layerDest;
		} 

		SpriteRenderer srp = pMain.GetComponent<SpriteRenderer> ();
		if (srp != null) {
			srp.sortingLayerName = sortinglayerName;
		}

		foreach (Transform child in pMain.transform)
		{ 
			ReplaceRecurciveLayer(child.gameObject, layerOrigin, layerDest, sortinglayerName); 
		}
	}

	public void Order(){

		int newLayerId = -1;
		string pLayer = string.Empty;

		// An object on HouseInside with isObject moves to ObjetsInside; if both flags are set, the
		// character layer wins because it is assigned last.
		if (gameObject.layer == furniture) {
			if(isObject)
			{
				gameObject.layer = objectInside;
			}
			if(isChar)
			{
				gameObject.layer = charInside;
			}
		}
		else if(gameObject.layer == houseOutside)
		{
			if(isObject)
			{
				gameObject.layer = objectOutside;
			}
			if(isChar)
			{
				gameObject.layer = charOutside;
			}
		}

        // A car takes CharacterOutside as its target, so the root and car-layer children move to
        // that layer and sorting layer.
        if (gameObject.layer == car)
        {
            newLayerId = charOutside;
            pLayer = "CharacterOutside";
        }
        else if (gameObject.layer == objectInside)
        {
            newLayerId = objectInside;
            pLayer = "ObjetsInside";
        }
        else if (gameObject.layer == charInside)
        {
            newLayerId = charInside;
            pLayer = "CharacterInside";
        }
        else if (gameObject.layer == charOutside)
        {
            newLayerId = charOutside;
            pLayer = "CharacterOutside";
        }
        else if (gameObject.layer == charOutside)
        {
            newLayerId = charOutside;
            pLayer = "CharacterOutside";
        }
        else if (gameObject.layer == objectOutside)
        {
            newLayerId = objectOutside;
            pLayer = "ObjectOutside";
        }

		if (isDraging && putInFirstPlanOnDrag) {
			pLayer = "DragnDrop";
		}

		// Layers outside the listed set leave newLayerId at -1, so nothing changes, not even z or
		// the drag sorting layer.
		if (newLayerId != -1) {
			ReplaceRecurciveLayer(gameObject, gameObject.layer, newLayerId, pLayer);
			ZOrder.Instance.OrderOnZ (gameObject);
		}
	}

	public void DelayLayer(string layerName){
		// Coroutines cannot be started on an inactive object, so the request is dropped in that
		// case.
		if (gameObject.activeInHierarchy) {
			StartCoroutine (StDelayLayer (layerName));
		}
	}
	
	IEnumerator StDelayLayer(string layerName)
	{
		// Three end-of-frame waits pass before the sorting layer is applied; with mod 0 the
		// sortingOrder values stay unchanged.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		ZOrder.Instance.OrderInLayer(transform, 1, layerName, 0);
	}

	void OnCollisionEnter2D(Collision2D coll) {

		// Any object whose tag lacks "Player" moves all renderers to the "Background" sorting
		// layer; the Unity layer is untouched, so a later Order call resets the sorting layer.
		if(coll.collider.tag == "Water" && !gameObject.tag.Contains("Player"))
		{
			gameObject.SetLayerRecursive("Background");
			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				gameObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
		}
	} 

}
