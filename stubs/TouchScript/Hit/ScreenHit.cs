/*
 * Small working replacement of the TouchScript library, for running the game's scripts outside
 * Unity: finds the object under a screen point.
 */
using UnityEngine;

namespace TouchScript.Hit
{
	public static class ScreenHit
	{
		/// <summary>
		/// The transform of the 2D collider under the screen point nearest the main camera, or null
		/// when nothing is hit or there is no main camera.
		/// </summary>
		public static Transform GetTarget(Vector2 screenPosition)
		{
			Camera cam = Camera.main;
			if (cam == null)
				return null;
			RaycastHit2D hit = Physics2D.GetRayIntersection(cam.ScreenPointToRay(screenPosition));
			if (hit.collider == null)
				return null;
			return hit.transform;
		}
	}
}
