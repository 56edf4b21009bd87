/*
 * Acts as an edge zone that scrolls the main camera at speed units per second while a pan gesture
 * drags an object inside its trigger. It moves the background the opposite way and refreshes the
 * sibling BlockManager. After the drag the motion glides out, and Update keeps the last dragged
 * object under the touch point.
 */
using TouchScript;
using TouchScript.Gestures.Simple;
using UnityEngine;


public class MoveSmoothCamera2 : MonoBehaviour
{
    public bool sensIsRight = false;
    protected float v = 0;

    protected BlockManager blocks;
    private SimplePanGesture compo;

    protected BackGroundMovement bgMove;
    protected float speed = 5f;


    private void Awake()
    {
        // Both lookups go through the parent; blocks may be absent, which Update checks before
        // using it.
        blocks = transform.parent.GetComponentInChildren<BlockManager>();
        bgMove = transform.parent.GetComponent<BackGroundMovement>();
    }

    void OnEnable()
    {
        v = 0;
    }


    void Update()
    {
        if (Mathf.Abs(v) > 0.01f)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + v* Time.deltaTime, Camera.main.transform.position.y, Camera.main.transform.position.z);
            bgMove.ChangePosX(-v * Time.deltaTime);
            // The dragged object follows the touch only while the gesture's screen position is a
            // number.
            if (!float.IsNaN(compo.ScreenPosition.x))
            {
                Vector3 newPos = Camera.main.ScreenToWorldPoint(compo.ScreenPosition);
                newPos.z = compo.gameObject.transform.position.z;
                compo.gameObject.transform.position = newPos;
            }
            v -= 0.1f * Time.deltaTime * (sensIsRight ? 1 : -1);
            if(blocks)
            {
                // Refreshes the blocks every frame of the glide; BlockManager throttles these
                // calls itself.
                blocks.UpdateBlocks(false);
            }

        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Objects whose ObjectAttach has a Storage set never scroll the camera.
        if (other.GetComponent<ObjectAttach>()!=null && other.GetComponent<ObjectAttach>().Storage != null)
            return;

        compo = other.gameObject.GetComponent<SimplePanGesture>();
        if (compo == null)
        {
            // Any collider without a pan gesture stops the glide at once.
            v = 0;
            return;
        }
        if ((compo.State == TouchScript.Gestures.Gesture.GestureState.Changed) )
        {
            v = speed * Time.deltaTime * (sensIsRight ? 1 : -1);
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + v, Camera.main.transform.position.y, Camera.main.transform.position.z);
			Vector3 newPos = Camera.main.ScreenToWorldPoint(compo.ScreenPosition);
            newPos.z = other.gameObject.transform.position.z;
            other.gameObject.transform.position = newPos;
        }
    }
}
