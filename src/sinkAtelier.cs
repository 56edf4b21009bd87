/*
 * An AtelierEnter whose Start only calls the base Start.
 */
using UnityEngine;

public class sinkAtelier : AtelierEnter {
	public override void Start() {
		base.Start();
	}
}
