/*
 * Grows a pullable vegetable on a seed spot. Start spawns one at once. When the vegetable is
 * pulled, Release clears the spot and WaitForGrowing shows the seed again after
 * delayFromNothingToSeed, then grows it unaided after delayFromSeedToVegetableWithoutWater. If a
 * player waters it, it pops after delayFromSeedToVegetableWithWater, but only if the player is
 * still there; rain pops it at once. InstatiateVegetable hides the seed, spawns vegetableFinal
 * with a VegetableElasticDrag and points SquashTouch at it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SquashTouch))]
public class VegetablePoper : Rangement {

	[SerializeField]
	private Transform parent;
	[SerializeField]
	private bool ReverseLookVegetable;
	[SerializeField]
	private GameObject vegetableFinal;
	[HideInInspector]
	public NightByBlocks currentBlock;
	[SerializeField]
	private float delayFromNothingToSeed;
	[SerializeField]
	private float delayFromSeedToVegetableWithoutWater;
	[SerializeField]
	private float delayFromSeedToVegetableWithWater;
	[SerializeField]
	private AudioClip VegetableInstantiate;
	[SerializeField]
	private AudioClip VegetableDrag;
	[SerializeField]
	private AudioClip VegetableRemove;
	[SerializeField]
	private GameObject[] disableAfterPop;
	[SerializeField]
	private Vector3 PopPosition;
	[SerializeField]
	private string vegetableLayer;

	private bool isVegetableHere;
	private bool isPlayerHere;
	private SquashTouch pSquashTouch;
	private SpriteRenderer sprite;
	/// <summary>
	/// Copied into each spawned VegetableElasticDrag as angleMinMax.
	/// </summary>
	public float angleMinMaxVegetable=-1f;
	/// <summary>
	/// True while a seed may still turn into a vegetable. It is cleared while a timed pop is
	/// pending, so repeated waterings do not restart growth, and from a pull until the seed shows
	/// again.
	/// </summary>
	private bool isGrowing=true;

	public void Start(){
		sprite=GetComponent<SpriteRenderer>();
		pSquashTouch=GetComponent<SquashTouch>();
		// Squashing stays off until a vegetable exists; InstatiateVegetable turns it on with the
		// vegetable as its target.
		pSquashTouch.enabled=false;
		if(currentBlock==null){
			for(Transform t=transform;currentBlock==null && t!=null;t=t.parent){
				currentBlock=GetComponentInParent<NightByBlocks>();
			}
		}
		if(currentBlock!=null)
			currentBlock.AddObject(gameObject);
		Awake();
		dontMove=true;
		InstatiateVegetable(true);
		isPlayerHere=false;
	}

	void FixedUpdate(){
		// ReciveWater sets isPlayerHere, so after one watering this repeats every physics step
		// until PlayerExit clears it.
		if(isPlayerHere){
			ReciveWater(false);
		}
	}

	public void ReciveWater(bool isFromRain=false){
		isPlayerHere=true;
		if(isGrowing && !isVegetableHere){
			// A watering that starts growth cancels the dry-growth wait in WaitForGrowing; the
			// repeats from FixedUpdate leave the pending pop alone.
			StopAllCoroutines();
			if(!isFromRain){
				StartCoroutine(PopVegetable());
			}else{
				isGrowing=false;
				InstatiateVegetable(false);
			}
		}
	}

	public void PlayerExit(){
		isPlayerHere=false;
	}

	IEnumerator PopVegetable(){
		isGrowing=false;
		yield return new WaitForSeconds(delayFromSeedToVegetableWithWater);
		// Pops only if the player stayed through the whole wait; otherwise growth is re-armed for
		// the next watering.
		if(!isVegetableHere && isPlayerHere){
			InstatiateVegetable(false);
		}else{
			isGrowing=true;
		}
	}

	private void InstatiateVegetable(bool preventSound=false){
		// The reparent runs before the isVegetableHere check, so it happens even when no vegetable
		// is spawned.
		if(parent!=null){
			gameObject.transform.parent=parent;
		}
		if(isVegetableHere)return;
		if(!preventSound){
			SendMessage("PlayAudioClip",VegetableInstantiate);
		}
		sprite.enabled=false;
		collider2D.enabled=false;
		GameObject vegetable=Instantiate(vegetableFinal) as GameObject;
		VegetableElasticDrag elasticDrag=vegetable.AddComponent<VegetableElasticDrag>();
		if(ReverseLookVegetable){
			elasticDrag.reverseLook=true;
		}
		elasticDrag.angleMinMax=angleMinMaxVegetable;
		elasticDrag.VegetableDrag=VegetableDrag;
		elasticDrag.VegetablePop=VegetableRemove;
		if(currentBlock!=null)
			currentBlock.AddObject(vegetable);
		vegetable.rigidbody2D.isKinematic=true;
		pSquashTouch.enabled=true;
		pSquashTouch.Target=vegetable;
		pSquashTouch.SendMessage("StartSquash");
		foreach(GameObject go in disableAfterPop){
			if(go!=null){
				go.SetActive(false);
			}
		}
		// Sets the inherited count to one before TriggerBack. The vegetable is then placed at
		// PopPosition offset from the spot, e.g. (0,1,0) at a spot at (5,2,0) gives (5,3,0).
		numberOfObjects=1;
		isVegetableHere=true;
		TriggerBack(vegetable,true);
		vegetable.transform.position=PopPosition+transform.position;
		vegetable.layer=LayerMask.NameToLayer(vegetableLayer);
	}

	public override void Release(GameObject target){
		base.Release(target);
		target.rigidbody2D.isKinematic=true;
		isVegetableHere=false;
		isGrowing=false;
		numberOfObjects=0;
		// isGrowing stays false through the seed delay, so watering an empty spot does nothing
		// until the seed shows again.
		StartCoroutine(WaitForGrowing());
	}

	IEnumerator WaitForGrowing(){
		yield return new WaitForSeconds(delayFromNothingToSeed);
		foreach(GameObject go in disableAfterPop){
			if(go!=null){
				go.SetActive(true);
			}
		}
		sprite.enabled=true;
		collider2D.enabled=true;
		isGrowing=true;
		pSquashTouch.Target=gameObject;
		pSquashTouch.SendMessage("StartSquash");
		yield return new WaitForSeconds(delayFromSeedToVegetableWithoutWater);
		if(!isVegetableHere){
			InstatiateVegetable(false);
		}
	}
}
