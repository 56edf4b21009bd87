/*
 * Moves this object one level up the hierarchy when a pan gesture on it begins. Its parent becomes
 * its grandparent, or it goes to the scene root when there is none. The handler is subscribed only
 * while the component is enabled.
 */
using System;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;

public class DragUpdateBlock : MonoBehaviour
{
	protected BlockManager blocks;

	private void Awake()
	{
		this.blocks = Camera.main.GetComponentInChildren<BlockManager>();
	}

	private void OnEnable()
	{
		GetComponent<SimplePanGesture>().StateChanged += this.flickedHandler;
	}

	private void OnDisable()
	{
		GetComponent<SimplePanGesture>().StateChanged -= this.flickedHandler;
	}

	private void flickedHandler(object sender, EventArgs e)
	{
		SimplePanGesture gesture = GetComponent<SimplePanGesture>();
		if (gesture.State == Gesture.GestureState.Began && transform.parent != null)
		{
			transform.parent = transform.parent.parent;
		}
	}
}
