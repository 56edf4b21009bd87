/*
 * Snow particle: on hitting anything but the player it lays a pooled flore object at the contact
 * point, and a player who is not busy is unequipped and plays "Iced_Cold".
 */
using UnityEngine;

public class WeatherEffectSnow : WeatherEffect {
	
	[SerializeField]
	private Vector3 decalage;
	
	protected override void OnCollisionEnter2D (Collision2D coll)
	{
		base.OnCollisionEnter2D (coll);
		if(coll.collider.tag!="Player"){
			GameObject go=pParent.GetFloreReserve();
			// This is the signed angle of the contact normal from up. For example, a normal of
			// (1,0) gives +90, which turns the flore to face right.
			float signedAngle=Vector2.Angle(Vector2.up,coll.contacts[0].normal)*Mathf.Sign(coll.contacts[0].normal.x);
			go.transform.rotation=Quaternion.AngleAxis(signedAngle,-Vector3.forward);
			go.transform.position=new Vector3(coll.contacts[0].point.x,coll.contacts[0].point.y,transform.position.z)+decalage;
		}else{
			if(!coll.collider.GetComponent<CharacterAnimationManager>().IsInInterraction()){
				coll.collider.GetComponent<CharacterAnimationManager>().EquipStuff(null);
				coll.collider.GetComponent<Animator>().Play("Iced_Cold");
			}
		}

	}
}
