/*
 * Emits pooled weather particles from its own position while toggled on, and touch switches the
 * emission, toEnable and the FxEmmiter particles together. ItsRainingMen spawns one particle and
 * then starts itself again, cycling through a ring of reserveQuantity slots that are instantiated
 * lazily from model. GetFloreReserve hands out objects from a second ring built the same way from
 * modelFlore. Each enable resets the grandparent ConstanteMove2D speed and lets the first run
 * apply initialFxStatus and the initial delay.
 */
using UnityEngine;
using System.Collections;

public class WeatherEffectEmitter : Touchable {

	[SerializeField]
	private float frequencie;
	
	[SerializeField]
	private int reserveQuantity;
	
	[SerializeField]
	private GameObject model;
	[SerializeField]
	private GameObject modelFlore;
	
	[SerializeField]
	private GameObject toEnable;
	
	private WeatherEffect[] pReserve;
	private GameObject[] pReserveFlore;
	
	[SerializeField]
	private float delay;
	[SerializeField]
	private bool initialFxStatus = true;
	[SerializeField]
	private GameObject FxEmmiter;
	
	private bool isFxEnable;

	void Start(){
		pReserve=new WeatherEffect[reserveQuantity];
		pReserveFlore=new GameObject[reserveQuantity];
		for(int i=0;i<pReserve.Length;i++){
			pReserve[i]=null;
			pReserveFlore[i]=null;
		}

	}

	private int position;
	private int positionFlore;
	protected  override void OnEnable(){
		base.OnEnable();
		isFxEnable=true;
		isFirst=true;
	    ConstanteMove2D move=transform.parent.parent.gameObject.GetComponent<ConstanteMove2D>();
		if(move!=null){
			move.currentSpeed=move.speed;
		}
		if(toEnable!=null){
			toEnable.SetActive(false);
		}
		StartCoroutine(ItsRainingMen());
	}
	protected  override void OnDisable(){
		base.OnDisable();
		isFxEnable=false;
		if(toEnable!=null){
			toEnable.SetActive(false);
		}
	}
	
	private bool isFirst=false;
	public override void OnTouch ()
	{
		isFxEnable=!isFxEnable;
		// Stops the running chain before a new one may start, so repeated touches never leave two
		// chains emitting at once.
		StopAllCoroutines();
		
		if(isFxEnable){
			StartCoroutine(ItsRainingMen());
			if(toEnable!=null){
				toEnable.SetActive(true);
			}
			FxEmmiter.GetComponent<ParticleSystem>().enableEmission=true;
		}else{
            FxEmmiter.GetComponent<ParticleSystem>().enableEmission=false;
			if(toEnable!=null){
				toEnable.SetActive(false);
			}
		}
	}
	
	IEnumerator ItsRainingMen(){
		if(isFirst){
			// Only the first run after enabling takes initialFxStatus, replacing the true set in
			// OnEnable.
			isFxEnable=initialFxStatus;
			if(!isFxEnable)
			{
				FxEmmiter.GetComponent<ParticleSystem>().enableEmission=false;
				if(toEnable!=null){
					toEnable.SetActive(false);
				}
			}
		}
		if(isFxEnable){
			if(isFirst){
				yield return new WaitForSeconds(delay);
				isFirst=false;
			}
			// The interval varies randomly between half and one and a half periods, e.g. a
			// frequencie of 2 gives 0.25 to 0.75 seconds.
			yield return new WaitForSeconds(1f/frequencie*Random.Range(0.5f,1.5f));
			if(pReserve[position]==null){
				pReserve[position]=((GameObject)Instantiate(model)).GetComponent<WeatherEffect>();
				pReserve[position].pParent=this;
			}
			pReserve[position].transform.position=transform.position;
			pReserve[position].transform.parent=transform;
			pReserve[position].gameObject.SetActive(true);
			// Wraps round, so the oldest slot is reused and moved back to the emitter even if its
			// particle is still active.
			position=(position+1)%pReserve.Length;
			StartCoroutine(ItsRainingMen());
		}
	}
	


	public GameObject GetFloreReserve(){
		if(pReserveFlore[positionFlore]==null){
			pReserveFlore[positionFlore]=((GameObject)Instantiate(modelFlore));
		}
		pReserveFlore[positionFlore].SetActive(true);	
		GameObject back= pReserveFlore[positionFlore];
		back.GetComponent<SpriteRenderer>().enabled=false;
		positionFlore=(positionFlore+1)%pReserve.Length;
		return back;
	}
}
