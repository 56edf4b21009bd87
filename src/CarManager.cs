/*
 * Gives a car two failure states on top of VehiculeManager: it turns dirty after running long
 * enough and breaks down after a count of stops. When the car is off and in either state, a status
 * change starts the matching mini-game one frame later. ChallengeComplet clears only the counter
 * of that state and returns the car to Normal.
 */
using UnityEngine;
using System.Collections;

public class CarManager : VehiculeManager
{
	#region VARIABLES
	public enum VehiculeStatus
	{
		Normal,
		Dirty,
		OutOfOrder
	};
	
	//GameObject References
	public GameObject dirtyObj;
	public GameObject breakObj;
	
	//Timer before Dirty/OutOfOrder Animation
	private float timeBeforeDirty = 12.0f;
	
	public int numberOfStartBefore = 5;
	
	protected VehiculeStatus status;
	
	//Number of times the vehicule started
	protected int nb;
	protected float dirtyCmp;
	
	private bool miniGameLocker ;
	
	#endregion
	
	protected override void Start ()
	{
		base.Start ();
		
		// Integer Random.Range excludes its maximum, so with 5 the count starts between 0 and 3
		// and the first breakdown comes after two to five stops.
		nb = UnityEngine.Random.Range(0,numberOfStartBefore-1);
		// Calls the base stop directly so this setup is not counted as a stop.
		base.OnVehiculeStop();
	}
	
	protected override void OnVehiculeStart()
	{
		if(status != VehiculeStatus.OutOfOrder)
			base.OnVehiculeStart();
	}
	
	protected override void OnVehiculeStop()
	{
		base.OnVehiculeStop();
		
		nb++;
		if(nb >= numberOfStartBefore)
		{
			SetBreak();
		}
		//Dirty cmp not reset when vehicule stop. Otherwise Dirty everity x start of the vehicuul.
	}
	
	protected override void ChangeVehiculeStatus ()
	{
		if(isOn == false && status == VehiculeStatus.Dirty && ! pCharInt.IsContainingChar)
		{
			// The lock stops repeated status changes from starting a second mini-game before the
			// first one has launched.
			if (!miniGameLocker) StartCoroutine(DelayMiniGame("VoitureSale"));
		}
		
		else if(isOn == false && status == VehiculeStatus.OutOfOrder)
		{
			if (!miniGameLocker) StartCoroutine(DelayMiniGame("Car_Breackdown"));
		}
		
		else
		{
			base.ChangeVehiculeStatus();
		}
	}
	
	private IEnumerator DelayMiniGame(string name)
	{
		miniGameLocker = true;
		yield return new WaitForEndOfFrame();	
		// begin the challenge
		MiniGameData.Instance.pDatas.Clear();
		MiniGameData.Instance.pDatas.Add (vehiculeID);
		MiniGameData.Instance.StartChallenge(name, gameObject);
		miniGameLocker =false;
	}
	
	void FixedUpdate ()
	{
		if(isOn)
		{
			dirtyCmp += Time.deltaTime;
			// In FixedUpdate deltaTime is the fixed step, so this counts about 12 seconds of
			// running time.
			if(dirtyCmp > timeBeforeDirty)
			{
				SetDirty();
			}
		}
	}
	
	private void SetDirty()
	{
		dirtyObj.SetActive(true);
		status = VehiculeStatus.Dirty;
	}
	
	private void SetBreak()
	{
		// A breakdown only replaces Normal, so a dirty car keeps its dirty state.
		if(status == VehiculeStatus.Normal)
		{
			breakObj.SetActive(true);
			status = VehiculeStatus.OutOfOrder;
		}	
	}
	
	public void ChallengeComplet()
	{
		if(status == VehiculeStatus.Dirty)
		{
			dirtyCmp = 0;
			dirtyObj.SetActive(false);
		}	
		else if(status == VehiculeStatus.OutOfOrder)
		{
			nb = 0;
			breakObj.SetActive(false);
		}
		
		status = VehiculeStatus.Normal;
	}
	
	public void ChallengeAborted ()
	{}
}
