/*
 * Makes a vegetable stretch toward the finger before it comes loose. A press starts a stretch in
 * which FixedUpdate scales and turns the vegetable toward the cursor. At distanceMax it pops,
 * moves to the cursor and becomes a normal draggable object; a release before that lets it spring
 * back. OnEnable switches off dragging, Transformer2D and storage attachment during this phase,
 * and the component destroys itself when a release ends it.
 */
using UnityEngine;
using TouchScript.Behaviors;
using TouchScript.Gestures; 

public class VegetableElasticDrag : ExtendedTouchable
{
   
    /// <summary>
    /// Steps run WaitingTouch → RescaleByDistance → MoveToCursor → ResizeOnCursor → End;
    /// ResizeWithoutCursor leads from an early release back to WaitingTouch.
    /// </summary>
    enum EStep { waiting, WaitingTouch, RescaleByDistance, MoveToCursor, ResizeOnCursor, ResizeWithoutCursor ,End}
    EStep step = EStep.WaitingTouch;

    /// <summary>
    /// World distance between cursor and vegetable at which the stretch breaks and the vegetable
    /// pops.
    /// </summary>
    float distanceMax = 2;

    public AudioClip VegetableDrag;
    public AudioClip VegetablePop;

    private Vector3 initialAngle; 

    public bool reverseLook; 
    public float angleMinMax;
    private Vector3 cursorPosition;

    private float originalGravityScale;

    private ObjectAttach pAttach;

    private float creationTime;
    private float t;

    private IsDragDrop pDrag;
    private OrderMe pOrder;

    protected override void OnEnable()
    {
        base.OnEnable();
        initialAngle = transform.localEulerAngles;

        originalGravityScale = rigidbody2D.gravityScale;

        GetComponent<Transformer2D>().enabled = false;

        collider2D.isTrigger = true;

        pAttach = GetComponent<ObjectAttach>();
        pAttach.enabled = false;

        creationTime = Time.time;

        pOrder = GetComponent<OrderMe>();
        pOrder.putInFirstPlanOnDrag = false;

        pDrag = GetComponent<IsDragDrop>();

        if (pDrag)
            pDrag.enabled = false;
    }

    public override void OnRelease()
    {
        audio.Stop();
        audio.loop = false;

        // Presses and releases within two seconds of OnEnable are ignored.
        if (Time.time < creationTime + 2)
            return;

        // Released mid-stretch, the vegetable springs back and stays elastic. Released in any
        // other step, it is freed from storage, gets its physics back and loses this component.
        if (step == EStep.RescaleByDistance)
        {
            step = EStep.ResizeWithoutCursor;
        }
        else
        {
            CheckRangement();

            rigidbody2D.isKinematic = false;
            rigidbody2D.gravityScale = originalGravityScale;

            if (step != EStep.End)
            {
                transform.localScale = Vector3.one;
                GetComponent<Transformer2D>().enabled = true;
            }

            collider2D.isTrigger = false;

            pOrder.putInFirstPlanOnDrag = true;
             
            Destroy(this);
        }
        t = 0;
    }

    public override void OnTouch()
    {
        if (Time.time > creationTime + 2)
        {
            t = 0;
            step = EStep.RescaleByDistance;
            SendMessage("PlayAudioClip", VegetableDrag);
            audio.volume = 0.2f;
            audio.loop = true;
        }
    }

    void FixedUpdate()
    {
        // LERP TO ROTATION BEGIN TO LOOP
        if (step == EStep.WaitingTouch)
        {
            if (t < 1)
            {
                // The lerp factor t * 3 reaches a full lerp at t = 1/3; after t reaches 1 this
                // step stops adjusting.
                transform.localScale = Vector3.Lerp(transform.localScale,  Vector3.one, t * 3);
                
                Vector3 end = initialAngle;

                if (transform.localEulerAngles.z - initialAngle.z > 180)
                    end.z = 360 + initialAngle.z;

                transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, end, t * 3);
                t += Time.deltaTime;
            }
        }
        // SCALING BY CURSOR DISTANCE
        else if (step == EStep.RescaleByDistance)
        {
            UpdateCurorPosition();

            // A t still at 0 marks the first physics step of a stretch; raising t keeps the drag
            // sound from restarting on every step.
            if (t == 0)
            {
                SendMessage("PlayAudioClip", VegetableDrag);
                t += 0.01f;
                audio.volume = 0.2f;
                audio.loop = true;
            }

            float distance = Vector2.Distance(cursorPosition, transform.position);
            // Cursor 1 unit away gives scale 0.5 and pitch 0.75; halved to 0.25, localScale
            // becomes (0.75, 1.25, 1), thinner and taller. At 2 units scale reaches 1 and the
            // vegetable pops.
            float scale = distance / distanceMax;

            audio.pitch = scale * 1.5f;

            if (scale >= 1)
            {
                step = EStep.MoveToCursor;
                t = 0;
                SendMessage("PlayAudioClip", VegetablePop);
                audio.loop = false;
            }
            else
            {
                scale /= 2;
                transform.localScale = new Vector3(1 - scale , 1 + scale, 1);

                Vector3 diff = cursorPosition - transform.position;
                // Subtracting 90 points the object's up axis at the cursor, 270 its down axis. A
                // cursor straight above gives atan2 90 and angle 0.
                float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg - (reverseLook ? 270 : 90);

                // A limit of 360, or one at or below 0, leaves the angle free. With angleMinMax
                // 30, 45 becomes 30 and -50 becomes 330, the same turn as -30.
                if(angleMinMax != 360)
                {
                    if (angleMinMax > 0 && angle < -angleMinMax)
                        angle = 360 - angleMinMax;
                    else if (angleMinMax > 0 && angle > angleMinMax)
                        angle = angleMinMax;
                }
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }
        // LERP TO MOUSE POSITION
        else if (step == EStep.MoveToCursor || step == EStep.ResizeWithoutCursor)
        {
            UpdateCurorPosition();
            // t grows by 2 per second, so the lerp factor t * 3 is full after about 0.17 s and the
            // step ends at t = 1, half a second in.
            t += Time.deltaTime * 2;
            if(step == EStep.MoveToCursor)
                transform.position = Vector3.Lerp(transform.position, cursorPosition, t * 3);

            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, t * 3);
            if (t >= 1)
            {
                if (step == EStep.MoveToCursor)
                {
                    step = EStep.ResizeOnCursor;
                }
                else
                {
                    step = EStep.WaitingTouch;
                    t = 0;
                }
            }
        }
        // RESIZE ON CURSOR
        else if (step == EStep.ResizeOnCursor)
        {
            // Runs for one physics step only: it restores normal scaling, dragging, front ordering
            // and the optional Follow child, then moves to End.
            transform.localScale = Vector3.one;

            GetComponent<Transformer2D>().enabled = true;

            Transform follow = gameObject.transform.FindChild("Follow");

            pOrder.putInFirstPlanOnDrag = true;
            pOrder.Order();

            if (pDrag)
                pDrag.enabled = true;

            if (follow != null)
                follow.gameObject.SetActive(true);

            step = EStep.End;
            CheckRangement();
        }
    }

    private void CheckRangement()
    {
        // Releases the storage once and clears it, so the later call from OnRelease does nothing;
        // ObjectAttach is re-enabled as already dragging.
        if (pAttach != null && pAttach.Storage != null)
        {
            pAttach.Storage.Release(gameObject);
            pAttach.Storage = null;

            pAttach.enabled = true;
            pAttach.IsDraging = true;
        }
    }

    void UpdateCurorPosition()
    {
        // TOUCH
        if(Input.touches.Length > 0)
            cursorPosition = (Vector2) Input.touches[0].position;
        
        //MOUSE
        cursorPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // z matches the vegetable, so lerping toward the cursor leaves its depth unchanged.
        cursorPosition.z = transform.position.z;
    }

    void Squash()
    {
    }
}
