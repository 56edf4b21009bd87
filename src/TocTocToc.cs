/*
 * Toggles the main camera's orthographic size between 7 and 5 on a multi-tap, easing the change
 * over one second in Update.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures;

public class TocTocToc : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<TapGesture>().Tapped += tappedHandler;
    }

    void OnDisable()
    {
        GetComponent<TapGesture>().Tapped -= tappedHandler;
    }

    private bool moved;

    private bool transition; 
    private int nbTap;
    private float elapsed = 0.0f; 
    private float begin;
    private float end;
    private float duration = 1.0f;
    public void Update()
    {
        if (transition)
        {
            // elapsed runs from 0 to 1 over duration seconds, so Lerp starts at begin and finishes
            // at end.
            elapsed += Time.deltaTime / duration;
            Camera.main.orthographicSize = Mathf.Lerp(begin, end, elapsed);
            if (elapsed >= 1.0f)
            {
                transition = false;
                elapsed = 0.0f;
            }
        }
    }

    void tappedHandler(object sender, System.EventArgs e)
    {
        TapGesture currentGesture = gameObject.GetComponent<TapGesture>();
        if(currentGesture.State == Gesture.GestureState.Failed )
            nbTap = 0;

        // With two taps required, the first Tapped event only raises nbTap to 1 and the second one
        // zooms. moved starts false, so the first zoom goes to 7 and the next back to 5.
        if (nbTap == currentGesture.NumberOfTapsRequired - 1)
        {
            begin =  Camera.main.orthographicSize;
            if (moved)
                end = 5;
            else
                end = 7;
            transition = true;
            elapsed = 0.0f;
            moved = !moved;
            nbTap = 0;
        }
        else
            nbTap++;
    }
}
