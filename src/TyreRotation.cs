/*
 * Sways the z rotation between -maxRotation and +maxRotation degrees, one cycle every 2π / speed
 * seconds.
 */
using UnityEngine;

public class TyreRotation : MonoBehaviour
{
    public float speed = 0.5f;
    public float maxRotation = 0.5f;

	void Update ()
    {
        transform.rotation = Quaternion.Euler(0,0,maxRotation*Mathf.Sin(Time.time*speed));
	}
}
