using UnityEngine;

public class RotateBetweenAngle : MonoBehaviour {

	public float min;
	public float max;
	private float currentAngle;
	private float speed = 10;

	// Use this for initialization
	void Start () {
		currentAngle = min;
	}
	
	// Update is called once per frame
	void Update () {
		// Swings back and forth at 10 degrees per second; the test runs after rotating, so it
		// overshoots slightly past min or max.
		currentAngle += speed * Time.deltaTime;

		gameObject.transform.rotation = Quaternion.AngleAxis(currentAngle, Vector3.forward);

		if ((speed > 0 && currentAngle > max) || (speed < 0 && currentAngle < min)) 
		{
			speed *= -1;
		}
	}
}
