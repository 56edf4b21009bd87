/*
 * Lowers the material's _Ttime value at a constant rate from tMAX to tMIN over t seconds,
 * restarting at tMAX on each enable.
 */
using UnityEngine;

public class UpdateHole2 : MonoBehaviour
{
	Material m_Material;
	float time;
	protected float vel;
	public float t = .1f;
	public float tMAX = 1;
	public float tMIN = 0.1f;
	
	void OnEnable()
	{
		m_Material = renderer.material;
		time = tMAX;
		// With the defaults, (1 - 0.1) / 0.1 = 9 units per second, so tMIN is reached after 0.1 s.
		vel = (tMAX - tMIN)/t;
		m_Material.SetFloat("_Ttime", time);
	}
	
	void FixedUpdate ()
	{
		time -= vel * Time.fixedDeltaTime;
		if(time <= tMIN)
		{
			time = tMIN;
		}
		
		m_Material.SetFloat("_Ttime", time);
	}
}
