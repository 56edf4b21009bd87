/*
 * Pans the camera along x toward a spawner chosen by name, nudging the background each frame and
 * keeping the block manager's blocks out of update until the pan ends. DefineTarget picks the
 * target, turns a camera effect toward it and resets t to 0. Update then lerps with a factor that
 * grows by deltaTime, so the pan stops after about one second.
 */
using UnityEngine;

public class CameraGoToHouse : MonoBehaviour 
{
	
	[SerializeField]private BlockManager blocManager;
	[SerializeField]private BackGroundMovement pBg;
	[SerializeField]private GameObject CamFx;
	
	private GameObject target;
	private float t;
	
	void OnEnable()
	{
		t = 1;
	}
	
	void Update () 
	{
		if(target != null)
		{
			transform.position = new Vector3(
				Mathf.Lerp(transform.position.x , target.transform.position.x,t),
				transform.position.y,
				transform.position.z);
			
			blocManager.UpdateBlocks(false);
			
			t += Time.deltaTime;
			
			pBg.ChangePosX(-0.01f);
			if(t >= 1)
			{
				target = null;
				blocManager.UpdateBlocks(true);
			}
		}
	}
	
	/// <summary>
	/// The first spawner whose name contains blocTarget wins; with no match target stays unchanged,
	/// and with no target at all nothing pans.
	/// </summary>
	public void DefineTarget(string blocTarget)
	{
		for(int i = 0 ; i < blocManager.mInstancesSpawner.Count ; i++)
		{
			if(blocManager.mInstancesSpawner[i].name.Contains(blocTarget))
			{
				target = blocManager.mInstancesSpawner[i].gameObject;
				break;
			}
		}
		if(target == null)
			return;
		
		// A negative difference means the target lies to the right, so the effect faces +90
		// degrees.
		if(transform.position.x - target.gameObject.transform.position.x < 0)
			CamFx.transform.GetChild(0).eulerAngles = new Vector3(0,90,0);
		else
			CamFx.transform.GetChild(0).eulerAngles = new Vector3(0,-90,0);
		
		
		CamFx.SetActive(true);
		t = 0;
	}
}
