/*
 * Turns horizontal pan gestures into sideways camera scrolling with inertia. Pans add to a pending
 * distance, my_t, through ChangeCameraPosX. Each frame Update moves the camera part of that
 * distance, faster when more remains, moves the background the opposite way and refreshes the
 * blocks. ScrollerCollider is kept at the camera's x.
 */
using UnityEngine;
using TouchScript.Gestures;
using System;

[RequireComponent(typeof(PanGesture))]
public class Scroller2 : MonoBehaviour {

	public GameObject ScrollerCollider;
	protected BlockManager blocManager = null;
	protected BackGroundMovement bgMove = null;

	[Tooltip("Vitesse maximum que peut avoir la caméra")]
	public float vMAX = 12.0f;
	[Tooltip("Décroissance de l'intertie (0.05 par défaut)")]
	public float damping = 0.05f;
	[Tooltip("Taille de la dead zone avant de commencer le flick (0.1 par défaut)")]
	public float deadZoneSize = 0.1f;
	/// <summary>
	/// Distance the camera still has to travel in x. Its sign is the direction, and Update uses it
	/// up.
	/// </summary>
	private float my_t = 1f;

	protected Vector3 previousCameraPosition = Vector3.zero;


	
	void Start () {
		blocManager = GetComponent<BlockManager> ();
		bgMove = GetComponent<BackGroundMovement> ();
	}
	void OnEnable() {
		GetComponent<PanGesture>().StateChanged += flickedHandler;
		MiniGameData.Instance.pScroller = this;
		my_t = 0f;
	}
	
	void OnDisable() {
		GetComponent<PanGesture>().StateChanged -= flickedHandler;
	}

	public void flickedHandler(object sender, EventArgs e) {
		PanGesture gesture = GetComponent<PanGesture>();
		// Only pans wider than 2.5 times deadZoneSize (0.25 at default) scroll, and the camera
		// moves opposite to the finger.
		if (Mathf.Abs (gesture.WorldDeltaPosition.x) > deadZoneSize * 2.5f) {
			ChangeCameraPosX (-gesture.WorldDeltaPosition.x * Time.deltaTime * 7.5f);
			if (blocManager)
				blocManager.UpdateBlocks (false);
		}
	}

	void Update () {
		float t = 12f;

		if (Mathf.Abs (my_t) > 10.0f) {
			t = vMAX;
		} else {
			// Speed grows with the remaining distance up to vMAX. With my_t 5 and vMAX 12, t is 6,
			// so at 0.02 s per frame the step is 0.12.
			t = (Mathf.Abs (my_t) / 10.0f) * vMAX;
		}

		//if the camera is moving
		if (my_t < -0.005f || my_t > 0.005f) {
		
			//the movement in x 
			float move = t * Time.deltaTime * Math.Sign (my_t);
			if (move > 0.5f) {
				move = 0.5f;
			}
			else if (move < -0.5f)  {
				move = -0.5f;
			}

			// A step that would pass zero is cut to exactly what remains, so my_t lands on zero.
			if (Math.Sign(my_t) != Math.Sign(my_t - move)) {
				move = my_t;
			}

			//apply the movement
			Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x + move,
			                                              Camera.main.transform.position.y,
			                                              Camera.main.transform.position.z);
			
			//we decrease the movement speed
			my_t -= move;
			bgMove.ChangePosX(-move);
			
			if (blocManager)
				blocManager.UpdateBlocks(false);
		}
		
		if (Camera.main.transform.position != ScrollerCollider.transform.position) {
			ScrollerCollider.transform.position = new Vector3 (Camera.main.transform.position.x,
			                                                   ScrollerCollider.transform.position.y,
			                                                   ScrollerCollider.transform.position.z);
		}
	}

	public void ChangeCameraPosX(float diff) {
		previousCameraPosition = Camera.main.transform.position;
		// Tiny steps are raised by 0.2 in their own direction, so 0.05 becomes 0.25. Mathf.Sign
		// gives 1 for zero, so zero becomes 0.2.
		if (Mathf.Abs (diff) < 0.2f) {
			diff += 0.2f * Mathf.Sign (diff);
		}
		// A short pan against the current motion replaces the pending distance with a tenth of
		// itself, so diff -1 gives my_t -0.1. Otherwise pans add up only while less than 5
		// remains.
		if (Mathf.Abs (diff) < 2f && Mathf.Sign (diff) != Mathf.Sign (my_t)) {
			my_t = diff / 10.0f;
		}
		else if (Mathf.Abs (my_t) < 5.0f) {
			my_t += diff;
		}
	}
}
