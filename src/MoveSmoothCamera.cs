/*
 * Scrolls the main camera sideways while a dragged pan gesture touches this trigger, then lets the
 * camera glide to a stop.
 */
using TouchScript.Gestures.Simple;
using UnityEngine;

public class MoveSmoothCamera : MonoBehaviour
{
    public bool sens=false;
    protected float v = 0;

    void OnEnable()
    {
        v = 0;
    }


    void Update()
    {
        // v is a per-frame shift that shrinks toward zero by 0.1 per second after the drag; at 60
        // fps, 5/60 ≈ 0.083 takes about 44 frames to fall below 0.01.
        if (Mathf.Abs(v) > 0.01f)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + v, Camera.main.transform.position.y, Camera.main.transform.position.z);
            v -= 0.1f * Time.deltaTime * (sens ? 1 : -1);
        }
    }

    /// <summary>
    /// Only a collider carrying a SimplePanGesture scrolls the camera; any other is ignored.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        SimplePanGesture temp = other.gameObject.GetComponent<SimplePanGesture>();
        if (temp != null && temp.State == TouchScript.Gestures.Gesture.GestureState.Changed)
        {
			// With sens true the camera scrolls toward positive x; the dragged object is then kept
			// under the touch point at its own depth.
			v = 5.0f * Time.deltaTime * (sens ? 1 : -1);
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + v, Camera.main.transform.position.y, Camera.main.transform.position.z);
			Vector3 newPos = Camera.main.ScreenToWorldPoint(temp.ScreenPosition);
            newPos.z = other.gameObject.transform.position.z;
            other.gameObject.transform.position = newPos;
		}
    }
}
