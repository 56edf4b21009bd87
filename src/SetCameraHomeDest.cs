/*
 * On release, asks the main camera's CameraGoToHouse, found once and cached, to head for
 * destinationName. A touch alone does nothing.
 */
using UnityEngine;

public class SetCameraHomeDest : ExtendedTouchable {
	
	public string destinationName;

	private CameraGoToHouse pTarget;

	public override void OnRelease ()
	{
		if(pTarget == null)
			pTarget = Camera.main.GetComponent<CameraGoToHouse>();

		pTarget.DefineTarget(destinationName);
	}

	public override void OnTouch ()
	{

	}

}
