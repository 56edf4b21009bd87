/*
 * Lazily created singleton holding a z value per Unity layer index; OrderOnZ snaps an object's z
 * to its layer's entry, and OrderInLayer writes a sorting layer name down a hierarchy.
 */
using UnityEngine;

public class ZOrder  {

	/// <summary>
	/// Indexed directly by layer number, so it covers layers 0 to 24.
	/// </summary>
	float[] order = new float[] {
		0,
		1,
		1,
		1,
		1,
		-11,
		1,
		1,
		-10,
		-9,
		-7,
		-8,
		-6,
		-4,
		-5,
		-3,
		-2,
		-1,
		1,
		1,
		1,
		1,
		0,
		0,
		0,
	};

    private ZOrder() {

	}

	static ZOrder instance = null;
	
	public static ZOrder Instance {
		get {
			if(instance == null) {
				instance = new ZOrder();
			}
			return instance;
		}
	}

	public void OrderOnZ(GameObject pGO)
	{
		if (pGO.transform.position.z != order[pGO.layer]) {
			pGO.transform.position = new Vector3(pGO.transform.position.x,pGO.transform.position.y,order[pGO.layer]);	
		}
	}

	int GetOrder(string[] pLayers, string toFind)
	{
		for (int i=0 ; i<pLayers.Length; i++) {
			if(pLayers[i] == toFind)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Each renderer's sortingOrder grows by init times mod, so init 1 with mod 0 leaves it
	/// unchanged.
	/// </summary>
	public void OrderInLayer(Transform pObj, int init, string layer, int mod) {

		if (pObj.renderer != null) {
			pObj.renderer.sortingOrder = pObj.renderer.sortingOrder + (init * mod);
			pObj.renderer.sortingLayerName = layer;
		}
		
		foreach (Transform child in pObj)
		{ 
			OrderInLayer(child, init,layer,mod); 
		}
	}

}
