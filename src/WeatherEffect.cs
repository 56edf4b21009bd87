/*
 * A pooled weather particle that deactivates itself on any collision, so its emitter can reuse it.
 */
using UnityEngine;
public class WeatherEffect : MonoBehaviour {
	
	[HideInInspector]
	public WeatherEffectEmitter pParent;
	
	protected virtual void OnCollisionEnter2D(Collision2D coll){
		if(coll!=null){
			gameObject.SetActive(false);
		}
	}
}
