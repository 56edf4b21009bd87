/*
 * Rain particle: it waters any Furniture-tagged VegetablePoper it touches, then deactivates on
 * every trigger contact.
 */
using UnityEngine;

public class WeatherEffectRain : WeatherEffect {

	protected void OnTriggerEnter2D(Collider2D other){
		if(other.tag=="Player"){
			
		}else if(other.tag=="Furniture" && other.GetComponent<VegetablePoper>()!=null){
            other.GetComponent<VegetablePoper>().ReciveWater(true);
        }
        gameObject.SetActive(false);
	}
}
