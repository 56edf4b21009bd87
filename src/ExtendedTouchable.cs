/*
 * Touchable that also reacts to the end of the touch. Subclasses implement OnRelease, which runs
 * every time the ReleaseGesture on the same object reports a release; release stays at hand so
 * they can read where the touch ended (release.ScreenPosition).
 */
using UnityEngine;
using System;
using TouchScript;
using TouchScript.Gestures;

[RequireComponent(typeof(ReleaseGesture))]
public abstract class ExtendedTouchable : Touchable
{
	protected ReleaseGesture release;

	public abstract void OnRelease();

	/// <summary>
	/// Overrides must call base to keep both the press and the release subscriptions, which are
	/// removed in OnDisable.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		release = GetComponent<ReleaseGesture>();
		release.Released += releasedHandler;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (release != null)
			release.Released -= releasedHandler;
	}

	protected void releasedHandler(object sender, System.EventArgs e)
	{
		OnRelease();
	}
}
