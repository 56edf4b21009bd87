/*
 * Holds a serialized ratio and shrink flag, exposed as read-write properties; it contains no
 * logic.
 */
using UnityEngine;

public class Rangeable : MonoBehaviour
{
	[SerializeField]
	float ratio;

	[SerializeField]
	bool isShrinked;

	public float Ratio {
		get {
			return this.ratio;
		}
		set {
			ratio = value;
		}
	}
	
	public bool IsShrinked {
		get {
			return this.isShrinked;
		}
		set {
			isShrinked = value;
		}
	}

}
