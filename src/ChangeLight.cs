/*
 * Acts as a touchable room light that recolors its room. A touch flips the state, and Update
 * blends the room objects' colors between the unlit and day colors from GSeason over smoothTime,
 * then settles in TurnOn or TurnOff. The blend also recolors objects found by a sibling
 * LightDetector and keeps the listed storage objects at day color. OnChange applies a color down a
 * whole hierarchy and shares one cached material per color.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeLight : Touchable
{
	#region VARIABLES
	public enum EMouvement{TurnOff = 0,TurnOn,OffToOn,OnToOff,NightToDay};
	
	public GameObject LampLight;	
	public float smoothTime = 0.1f;
	
	public List<GameObject>	roomsObjects;
	
	[Tooltip("Is there a rangement that don't affect the light in this room ?")]
	public List<GameObject>	rangementAlwaysWithLight;
	
	private EMouvement lightSt;
	
	/// <summary>
	/// Seconds since the last touch; divided by smoothTime it gives the blend ratio.
	/// </summary>
	private float t 						= 0;
	
	private LightDetector pDetector 			= null;
	
	public EMouvement LightSt 
	{ 
		get{ return lightSt; } 
	}
	
	#endregion
	
	private void ChangeGameObjectColor(List<GameObject> pList, Color pColorTarget)
	{
		foreach(GameObject pGo in pList)
		{
			OnChange(pGo, pColorTarget);
		}		
	}	
	
	private static Dictionary<float, Material> colorData = null;
	
	public void OnChange(GameObject pGo, Color pColorTarget)
	{
		// Objects tagged for night display are only shown or hidden, and neither tagged kind is
		// recolored or searched for children.
		if (pGo == null || pGo.tag == "LighterThanNight" || pGo.tag == "DiplayDuringNight")
		{
			if (pGo != null && pGo.tag == "DiplayDuringNight")
			{
				if (GSeason.Instance.IsNight)
					pGo.SetActive(true);
				else
					pGo.SetActive(false);
			}
			return ;
		}
		if (colorData == null)
			colorData = new Dictionary<float, Material>();
		
		if (pGo != null && pGo.renderer != null)
		{
			if (!pGo.name.Contains("Floor") && !pGo.name.Contains("FX"))
			{
				// Packs the color into an integer by hundredths: (0.5, 0.2, 0.1) gives 50 + 2000 +
				// 100000 = 102050. Alpha is ignored.
				int	id = (int)(pColorTarget.r * 100) + (int)(pColorTarget.g * 100) * 100 + (int)(pColorTarget.b * 100) * 100 * 100;			
				
				if (colorData == null)
				{
					colorData = new Dictionary<float,Material>();
				}
				if(!colorData.ContainsKey(id))
				{
					// The cached material is copied from whichever object first asked for this
					// color, and every later object asking for it then shares it.
					Material newMat = new Material(pGo.renderer.sharedMaterial);
					newMat.color= pColorTarget;

					colorData.Add(id, newMat);
				}
				pGo.renderer.sharedMaterial = colorData[id];
			}
			else
				pGo.renderer.material.color = pColorTarget;
		}
		
		foreach(Transform pTr in pGo.transform)
		{
			OnChange(pTr.gameObject, pColorTarget);
		}
	}
	
	public void ChangeColorWithLight(List<GameObject> pList)
	{
		foreach(GameObject pGo in pList)
		{
			ChangeColorWithLight(pGo);
		}		
	}	
	
	public void ChangeColorWithLight(GameObject go)
	{		
		if (go == null)
			return ;
		// Only an unlit room at night darkens objects; players and owned objects take the
		// character color, the rest take the object color.
		if (lightSt == EMouvement.TurnOff && GSeason.Instance.IsNight)
		{			
			if (go.tag.Contains("Player"))
				OnChange(go, GSeason.Instance.characterWithoutLight);
			else
			{
				ObjectAttach objAttach = go.GetComponent<ObjectAttach>();
				if (objAttach != null && objAttach.Owner != null)
				{
					// if we want control the surface we make the treatment here
					OnChange(go, GSeason.Instance.characterWithoutLight);
				}
				else
				{
					OnChange(go, GSeason.Instance.objectWithoutLight);
				}
			}
		}
		else
			OnChange(go, GSeason.Instance.LightByDay);
	}
	
	void Update ()
	{
		// Colors are only rewritten during a transition; the settled states leave them as they
		// are.
		if(lightSt == EMouvement.TurnOn || lightSt == EMouvement.TurnOff)
			return;
		
		t += Time.deltaTime;
		
		Color pColorTarget1;
		Color pColorTarget2;
		
		// With smoothTime 0.1, the blend is 0.5 at 0.05 s after a touch.
		float rapport = Mathf.Min( (t / smoothTime) , 1);
		
		if (lightSt == EMouvement.OffToOn || lightSt == EMouvement.NightToDay)
		{
			pColorTarget1 = GSeason.Instance.LightByDay;
			pColorTarget2 = GSeason.Instance.HouseWithoutLight;
			if (rapport >= 1)
			{
				// A fade toward light settles as TurnOn only at night; by day it ends as TurnOff.
				if (lightSt == EMouvement.OffToOn && GSeason.Instance.IsNight)
					lightSt = EMouvement.TurnOn;
				else
					lightSt = EMouvement.TurnOff;
			}
		}
		else
		{
			pColorTarget2 = GSeason.Instance.LightByDay;
			pColorTarget1 = GSeason.Instance.HouseWithoutLight;
			if (rapport >= 1)
				lightSt = EMouvement.TurnOff;
		}
		ChangeGameObjectColor(roomsObjects, Color.Lerp(pColorTarget2, pColorTarget1, rapport));
		if (pDetector != null && pDetector.TemporyObjects != null)
		{
			ChangeColorWithLight(pDetector.TemporyObjects);
		}
		
		ChangeGameObjectColor(rangementAlwaysWithLight, GSeason.Instance.LightByDay);
	}
	
	#region LIGHT
	public void TurnLightOn()
	{
		if(LampLight != null)
			LampLight.SetActive(true);
		
		// By day the light skips the fade and counts as on at once.
		if (!GSeason.Instance.IsNight)
			lightSt = EMouvement.TurnOn;
		if (lightSt == EMouvement.TurnOff)
			lightSt = EMouvement.OffToOn;
	}
	
	public void TurnLightOff()
	{
		if(LampLight != null)
			LampLight.SetActive(false);
		if (!GSeason.Instance.IsNight)
		{
			if (lightSt == EMouvement.TurnOff)
				lightSt = EMouvement.OffToOn;
			else
				lightSt = EMouvement.TurnOff;
		}
		if (lightSt == EMouvement.TurnOn)
			lightSt = EMouvement.OnToOff;
	}
	
	public void ForceLightOff()
	{
		lightSt = EMouvement.OnToOff;
		LampLight.SetActive(false);
	}
	
	public override void OnTouch()
	{
		if(lightSt == EMouvement.TurnOff)
			TurnLightOn();
		else
			TurnLightOff();
		
		t =  0;
	}
	#endregion
	
	void Start ()
	{
		pDetector = transform.parent.GetComponentInChildren<LightDetector>();
	}
}
