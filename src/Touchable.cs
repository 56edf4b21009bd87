/*
 * Base for touch reactions. Subclasses implement OnTouch, which runs every time the PressGesture
 * on the same object reports a press.
 */
using UnityEngine;
using System;
using TouchScript;
using TouchScript.Gestures;

[RequireComponent(typeof(PressGesture))]
public abstract class Touchable : MonoBehaviour
{
    public abstract void OnTouch();
    /// <summary>
    /// Overrides must call base to keep the press subscription, which is added here and removed in
    /// OnDisable.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (GetComponent<PressGesture>() == null)
            Debug.LogError("PressGesture not found on " + name);

        GetComponent<PressGesture>().Pressed += tappedHandler;
    }

    protected virtual void OnDisable()
    {
        if (GetComponent<PressGesture>() != null)
            GetComponent<PressGesture>().Pressed -= tappedHandler;
    }

    protected void tappedHandler(object sender, System.EventArgs e)
    {
        OnTouch();
    }
}
