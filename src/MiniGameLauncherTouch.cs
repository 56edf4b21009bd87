/*
 * Tapping this object starts the mini game named by challengeName through MiniGameData.Instance,
 * and a matching callback updates the scene when the game completes or is aborted.
 * MiniGameData.Instance.pDatas is the shared argument list: OnRelease fills it before
 * StartChallenge, ChallengeComplet reads the results back, and most paths clear it afterwards.
 * Several challenges cycle a selection counter through objectToEnable. Spawner places a copy of a
 * chosen object at popPosition once no live copy with that name remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mini game launcher touch.
/// Launch a Mini Game and enable a Object after complete.
/// </summary>
public class MiniGameLauncherTouch : ExtendedTouchable
{
    private bool challengeDone = false;
    [SerializeField]
    private string challengeName;
    [SerializeField]
    private GameObject[] objectToEnable;

    [SerializeField]
    private GameObject objectToEnable2;

    [SerializeField]
    protected Transform popPosition;

    [SerializeField]
    protected GameObject spawnerFX;
	
	[SerializeField]
	protected bool OnlyDirectClick = true;	

    //Variable [dinos, igloo, tables]
    private float delayEnd = 2; //en seconde
    /// <summary>
    /// Copies made by Spawner, kept so HaveObj can refuse a second copy of the same object.
    /// </summary>
    private List<GameObject> instObj = new List<GameObject>();

    /// <summary>
    /// Indices of the snowman parts shown before the game; they are sent as arguments and restored
    /// if the game is aborted.
    /// </summary>
    private List<int> indActive = new List<int>();

    //Variable [tables, solo]
    public Rangement objScript = null;

    /// <summary>
    /// Next variant to pass to each challenge, advanced cyclically in ChallengeComplet.
    /// </summary>
    private int selecIgloo = 0;
    private int selecDino = 0;
    private int selecTable = 0;

    public override void OnRelease()
    {
		if (OnlyDirectClick) {
			
	        // With OnlyDirectClick set, a release that TouchHit.RayHit does not report on this
	        // object at the release point is ignored.
	        if (!TouchHit.RayHit(gameObject, new Vector3(release.ScreenPosition.x, release.ScreenPosition.y)))
	            return;
		}
        if (!challengeDone)
        {
            if (challengeName == "Table") //  SETTABLE
            {
                // A first tap hides objectToEnable2 if it is shown; only a tap while it is hidden
                // starts the table challenge.
                if (objectToEnable2.activeInHierarchy)
                {
                    objectToEnable2.SetActive(false);
                }
                else
                {
                    MiniGameData.Instance.pDatas.Add(selecTable);
                    MiniGameData.Instance.StartChallenge(challengeName, gameObject);
                }
            }
            else if (challengeName == "Sink") // SINK
            {
                // If the first object is shown, the tap starts the game; otherwise, while
                // objectToEnable2 is shown, the tap swaps back to the first object without
                // starting.
                if (objectToEnable[0].activeSelf)
                {
                    MiniGameData.Instance.StartChallenge(challengeName, gameObject);
                }
                else if (objectToEnable2.activeSelf)
                {
                    objectToEnable[0].SetActive(true);
                    objectToEnable2.SetActive(false);
                }
            }
            else if (challengeName == "Snowman") // CHANGESNOWMANFEET
            {
                // With no saved parts, index 14 is used as the default part.
                if (indActive.Count == 0)
                {
                    indActive.Add(14);
                }

                MiniGameData.Instance.pDatas.Clear();
                for (int i = 0; i < indActive.Count; i++)
                {
                    // The challenge receives the part names, followed by the name of objScript's
                    // slot 0 when that slot holds an object.
                    MiniGameData.Instance.pDatas.Add(objectToEnable[indActive[i]].name);
                }

                string tempTable = null;
                if (objScript.GetObject(0) != null)
                {
                    tempTable = objScript.GetObject(0).name;
                }

                if (tempTable != null)
                {
                    MiniGameData.Instance.pDatas.Add(tempTable);
                }

                indActive.Clear();

                MiniGameData.Instance.StartChallenge(challengeName, gameObject);

                // Two seconds later, the parts shown at that moment are recorded into indActive
                // and hidden.
                StartCoroutine(WaitSnowMan(2.0f));
            }
            else if (challengeName == "Igloo") // PORTE IGLOO
            {
                // The igloo variants and objectToEnable2 are hidden two seconds later, after the
                // game has started.
                StartCoroutine(IglooDisabler());

                MiniGameData.Instance.pDatas.Add(selecIgloo);
                MiniGameData.Instance.StartChallenge(challengeName, gameObject);

            }
            else if (challengeName == "Dino")
            {
                MiniGameData.Instance.pDatas.Add(selecDino);
                MiniGameData.Instance.StartChallenge(challengeName, gameObject);

            }

            else if (challengeName == "Robot")
            {

                MiniGameData.Instance.pDatas.Clear();
                MiniGameData.Instance.pDatas.Add(selecTable);
                if (!challengeDone) MiniGameData.Instance.StartChallenge(challengeName, gameObject);
            }
            else
            {
                MiniGameData.Instance.StartChallenge(challengeName, gameObject);
            }

        }
    }

    public override void OnTouch()
    {
    }

    /// <summary>
    /// Execute on a Challenge completed.
    /// </summary>
    public virtual void ChallengeComplet()
    {
        if (challengeName == "Igloo")
        {
            // Hides the first three variants, then shows the one at selecIgloo; with three
            // variants, selecIgloo 2 is shown and the counter wraps to 0.
            objectToEnable[0].SetActive(false);
            objectToEnable[1].SetActive(false);
            objectToEnable[2].SetActive(false);
            objectToEnable[selecIgloo].SetActive(true);
            selecIgloo = (selecIgloo + 1) % objectToEnable.Length;
            MiniGameData.Instance.pDatas.Clear();
        }
        else if (challengeName == "Dino")
        {
            // Spawner reads pDatas[0] after its delay, so pDatas must not be cleared before then.
            StartCoroutine(Spawner(0));
            selecDino = (selecDino + 1) % objectToEnable.Length;
        }
        else if (challengeName == "Table")
        {
            StartCoroutine(Spawner(0));
            objectToEnable2.SetActive(true);
            selecTable = (selecTable + 1) % objectToEnable.Length;
        }
        else if (challengeName == "VoitureSale")
        {
            objectToEnable2.SetActive(false);
        }
        else if (challengeName == "Sink")
        {
            objectToEnable[0].SetActive(false);
            objectToEnable2.SetActive(true);
        }

        else if (challengeName == "Snowman")
        {
            for (int i = 0; i < objectToEnable.Length; i++)
            {
                objectToEnable[i].SetActive(false);
            }
            // Every pDatas entry except the last is a part index; each is stored in indActive,
            // which grows as needed, and its part is shown.
            for (int j = 0; j < MiniGameData.Instance.pDatas.Count - 1; j++)
            {
                if (indActive.Count <= j)
                    indActive.Add((int)MiniGameData.Instance.pDatas[j]);
                else
                    indActive[j] = (int)MiniGameData.Instance.pDatas[j];

                objectToEnable[indActive[j]].SetActive(true);
            }
            // Reads a fixed slot 4, so pDatas must hold at least five entries here; 24 skips
            // spawning and clears pDatas at once.
            if ((int)MiniGameData.Instance.pDatas[4] != 24)
                StartCoroutine(Spawner(4, false));
            else
                MiniGameData.Instance.pDatas.Clear();

            objectToEnable2.SetActive(true);
        }
        else if (challengeName == "Robot")
        {
            // The result's first entry picks the object to show; selecTable here wraps at 5
            // whatever the array length, so 4 becomes 0.
            objectToEnable[(int)MiniGameData.Instance.pDatas[0]].SetActive(true);
            MiniGameData.Instance.pDatas.Clear();
            selecTable = (selecTable + 1) % 5;
        }
        challengeDone = false;
    }

    public void ChallengeAborted()
    {
        // Aborting puts back what OnRelease hid: the igloo's objectToEnable2, or the snowman parts
        // recorded in indActive.
        if (challengeName == "Igloo")
        {
            objectToEnable2.SetActive(true);
        }
        else if (challengeName == "Snowman")
        {
            for (int i = 0; i < indActive.Count; i++)
            {
                objectToEnable[indActive[i]].SetActive(true);
            }
        }
        MiniGameData.Instance.pDatas.Clear();
        challengeDone = false;
    }


    /// <summary>
    /// Drops destroyed entries, which compare equal to null in Unity, then reports whether a
    /// remaining copy has the given name.
    /// </summary>
    private bool HaveObj(string str)
    {
        for (int i = 0; i < instObj.Count; i++)
        {
            if (instObj[i] == null)
            {
                instObj.RemoveAt(i);
            }
        }
        foreach (GameObject obj in instObj)
        {
            if ((obj != null) && (obj.name == str))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Waits delayEnd seconds, then spawns objectToEnable[pDatas[index]] at popPosition unless a
    /// copy with that name already exists; pDatas is cleared either way.
    /// </summary>
    IEnumerator Spawner(int index, bool fx = true)
    {

        yield return new WaitForSeconds(delayEnd);
        if (!HaveObj(objectToEnable[(int)MiniGameData.Instance.pDatas[index]].name))
        {
            if (fx)
                Instantiate(spawnerFX, popPosition.position, spawnerFX.transform.rotation);

            GameObject temp = (GameObject)Instantiate(objectToEnable[(int)MiniGameData.Instance.pDatas[index]], popPosition.position, objectToEnable[(int)MiniGameData.Instance.pDatas[index]].transform.rotation);
			Transform parent = gameObject.transform;
			// A copy made by an object on a layer whose name contains "Inside" is moved to the
			// "ObjetsInside" layer.
			if(LayerMask.LayerToName(gameObject.layer).Contains("Inside"))
			{
				temp.GetComponent<OrderMe>().DelayLayer("ObjetsInside");
				temp.layer = LayerMask.NameToLayer("ObjetsInside");
			}
			// The copy is registered with the nearest ancestor that carries NightByBlocks, if
			// there is one.
			while(parent != null && parent.GetComponent<NightByBlocks>() == null)
            {
                parent = parent.parent;
            }
			if(parent)
			{
			  	parent.GetComponent<NightByBlocks>().AddObject(temp);
			}
            temp.SetActive(true);
            // Drops the last seven characters, the "(Clone)" suffix Unity adds to instantiated
            // names, so HaveObj can match the copy by its source name.
            temp.name = temp.name.Substring(0, temp.name.Length - 7);
            instObj.Add(temp);
            if (objScript != null)
            {
                objScript.TriggerBack(temp, true);
            }
        }
        MiniGameData.Instance.pDatas.Clear();
    }

    IEnumerator WaitSnowMan(float time)
    {
        yield return new WaitForSeconds(time);
        // Records the index of every active part into indActive and hides those parts.
        for (int i = 0; i < objectToEnable.Length; i++)
        {
            if (objectToEnable[i].activeSelf)
            {
                indActive.Add(i);
                objectToEnable[i].SetActive(false);
            }
        }
    }

    IEnumerator IglooDisabler()
    {
        yield return new WaitForSeconds(delayEnd);
        for (int i = 0; i < objectToEnable.Length; i++)
        {
            objectToEnable[i].SetActive(false);
        }
        objectToEnable2.SetActive(false);
    }
}
