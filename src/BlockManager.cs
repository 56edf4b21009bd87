/*
 * Builds a looping horizontal strip of block prefabs around the main camera and keeps only the
 * blocks near the view enabled. Start gives each prefab index a slot in the instance lists, then
 * DelayInstance instantiates the blocks once and chains them edge to edge through AddInstance.
 * After that, UpdateBlocks is called from outside as the camera moves. It uses
 * getIndexAfterVisibility to find the ring indices at the visible edges, re-enables and
 * repositions the blocks inside that range, and disables the rest. index and currentHouse track
 * the block nearest the camera, which GetCurrentBlockID reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TouchScript.Gestures;
using UnityEngine;

public class BlockManager : MonoBehaviour
{
    [Tooltip("Liste des prefabs de bloc")]
    public List<GameObject> Blocs;

    /// <summary>
    /// Seasonal blocks, inserted into Blocs at their own position when today's date falls inside
    /// their month/day window.
    /// </summary>
    public List<EventBlock> eventBlocs;
    public GameObject BlocOwner;

    private int index = 0;
    /// <summary>
    /// Block nearest the camera; it stays null until DelayInstance finishes, so GetCurrentBlockID
    /// only works after that.
    /// </summary>
    private BlockSpawnerData currentHouse;

    /// <summary>
    /// Time of the last accepted UpdateBlocks pass, used to limit passes to one every delayUpdate
    /// seconds; zero means no pass has run yet.
    /// </summary>
    private float lastUpdate = 0.0f;
    /// <summary>
    /// Last enabled range, kept so the enable and disable passes only run when the range changes.
    /// </summary>
    private float lastIndexMin;
    private float lastIndexMax;

    private float delayBeforeLaunch = 3.0f;
    private float delayBetweenInst = 0.2f;

    [HideInInspector]
    public List<GameObject> mInstances = new List<GameObject>();
    public List<BlockSpawnerData> mInstancesSpawner = new List<BlockSpawnerData>();

    private Vector3 lastCameraPosition = Vector3.zero;
    private float delayUpdate = 0.1f;
    void Start()
    {
        UpdateBlocsList();
        // A far-off start value makes the first UpdateBlocks see a large camera move, so it gets
        // past the 0.2 threshold and computes the range at once.
        lastCameraPosition = Vector3.one * 1000.0f;
        // mInstances and mInstancesSpawner are indexed by prefab index, so both need one slot per
        // entry of Blocs before AddInstance writes into them.
        while (mInstances.Count < Blocs.Count)
        {
            mInstances.Add(null);
            mInstancesSpawner.Add(null);
        }
        StartCoroutine(DelayInstance());
    }

    private void UpdateBlocsList()
    {
        DateTime currentTime = DateTime.Now;
        // Encodes the date as month plus day/100, so 24 December gives 12.24 and dates compare as
        // plain floats.
        float mTime = currentTime.Month + (currentTime.Day / 100.0f);

        for (int i = 0; i < eventBlocs.Count; i++)
        {
            float mTimeA = eventBlocs[i].monthBegin + (eventBlocs[i].dayBegin / 100.0f);
            float mTimeB = eventBlocs[i].monthEnd + (eventBlocs[i].dayEnd / 100.0f);



            // Example: a window from 1 to 31 December gives 12.01 to 12.31, which contains 12.24;
            // a matching prefab is inserted at its position and later prefabs shift one slot
            // right.
            if (mTimeA <= mTime && mTime <= mTimeB)
            {
                Blocs.Insert(eventBlocs[i].position, eventBlocs[i].prefab);


            }
        }
    }


    private IEnumerator DelayInstance()
    {
        if ((Blocs != null) && (Blocs.Count > 0))
        {
            for (int i = 0; i < Blocs.Count; i++)
            {
                // The id is set on the prefab before instantiation, so every copy carries its
                // index in Blocs.
                Blocs[i].GetComponent<BlockSpawnerData>().id = i;
            }
            yield return new WaitForSeconds(delayBeforeLaunch);
            // Block 0 goes at the world origin; the last two blocks are chained to its left and
            // the remaining ones to its right, so the camera has neighbours on both sides.
            AddInstance(0, 0);
            yield return new WaitForSeconds(delayBetweenInst);

            AddInstance(Blocs.Count - 1, -1);
            yield return new WaitForSeconds(delayBetweenInst);
            AddInstance(Blocs.Count - 2, -1);
            yield return new WaitForSeconds(delayBetweenInst);
            AddInstance(1, 1);
            for (int i = 1; i < Blocs.Count - 2; i++)
            {
                AddInstance(i, 1);
                yield return new WaitForSeconds(delayBetweenInst);
            }

            currentHouse = mInstancesSpawner[0];
        }

        index = 0;
        // Sizes this object's trigger to the camera's full view: the height is twice the
        // orthographic size, and the width is that height times the aspect ratio.
        GetComponent<BoxCollider2D>().size = new Vector2(Camera.main.orthographicSize * 2f * Camera.main.aspect, Camera.main.orthographicSize * 2f);
        UpdateBlocks(false);
        transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Ajoute une instance d'un bloc à la liste active
    /// </summary>
	private GameObject AddInstance(int idBlock, int position)
	{
		// Each block is instantiated once and reused; later calls only move it and enable it
		// again.
		if (mInstances[idBlock] == null)
		{
			mInstances[idBlock] = Instantiate(Blocs[idBlock]) as GameObject;
			mInstances[idBlock].transform.parent = BlocOwner.transform;
			mInstancesSpawner[idBlock] = mInstances[idBlock].GetComponent<BlockSpawnerData>();
		}
		// position is +1 to chain the block to the right of its predecessor, -1 to chain it to the
		// left of its successor, and 0 to place it at the origin.
		if (position != 0)
		{
			// The neighbour index wraps around the ring: with 5 blocks, idBlock 4 and position -1
			// give 5 % 5 = 0, while idBlock 0 and +1 give -1, which is corrected to 4.
			int temp = (idBlock - position) % Blocs.Count;
			if (temp < 0)
			{
				temp = Blocs.Count + temp;
			}
			mInstances[idBlock].transform.position = mInstances[temp].transform.position;
			BlockSpawnerData lastMaisonData = mInstancesSpawner[temp];
			BlockSpawnerData currentMaisonData = mInstancesSpawner[idBlock];
			// Moving right, the neighbour's RightRef is paired with this block's LeftRef; moving
			// left, the neighbour's LeftRef is paired with this block's RightRef.
			Vector3 left = position < 0 ? lastMaisonData.LeftRef.transform.position : lastMaisonData.RightRef.transform.position;
			Vector3 right = position < 0 ? currentMaisonData.RightRef.transform.position : currentMaisonData.LeftRef.transform.position;
			if (mInstances[idBlock].transform.position != mInstances[idBlock].transform.position - (right - left))
			{
				// The block first took the neighbour's position, so subtracting right minus left
				// lands its chosen edge exactly on the neighbour's edge.
				mInstances[idBlock].transform.position -= (right - left);
			}
		}
		else
		{
			mInstances[idBlock].transform.position = Vector3.zero;
		}
		mInstances[idBlock].SetActive(true);
		mInstancesSpawner[idBlock].isEnable = true;
		return mInstances[idBlock];
	}
    void OnDestroy()
    {
        foreach (var item in mInstances)
        {
            Destroy(item);
        }
        mInstances.Clear();
    }

    /// <summary>
    /// Walks from index in direction sign while the block's edge (RightRef for +1, LeftRef for -1)
    /// is less than 7 units past the camera x and still lies beyond the previous block's edge. A
    /// drop in that edge marks the ring's seam, and two more steps are then taken. Returns the ring
    /// index where the walk stopped.
    /// </summary>
    private int getIndexAfterVisibility(int sign)
    {
        float margin = 7.0f;
        int current = index;
        if (sign > 0)
        {
            while (mInstancesSpawner[current].RightRef.transform.position.x < Camera.main.transform.position.x + margin
                && mInstancesSpawner[current].RightRef.transform.position.x > mInstancesSpawner[looping(current - sign, mInstances.Count)].RightRef.transform.position.x)
            {
                current = looping(current + sign, mInstances.Count);
            }
            if (mInstancesSpawner[current].RightRef.transform.position.x < mInstancesSpawner[looping(current - sign, mInstances.Count)].RightRef.transform.position.x)
            {
                current = looping(current + sign, mInstances.Count);
                current = looping(current + sign, mInstances.Count);
            }
        }
        else
        {
            while (mInstancesSpawner[current].LeftRef.transform.position.x > Camera.main.transform.position.x - margin
                && mInstancesSpawner[current].LeftRef.transform.position.x < mInstancesSpawner[looping(current - sign, mInstances.Count)].LeftRef.transform.position.x)
            {
                current = looping(current + sign, mInstances.Count);
            }
            if (mInstancesSpawner[current].LeftRef.transform.position.x > mInstancesSpawner[looping(current - sign, mInstances.Count)].LeftRef.transform.position.x)
            {
                current = looping(current + sign, mInstances.Count);
                current = looping(current + sign, mInstances.Count);
            }
        }
        return current;
    }

    /// <summary>
    /// Moteur principal d'appel pour la gestion des termes du carroussel
    /// </summary>
    public void UpdateBlocks(bool forceDelay = false)
    {
        if (Blocs == null || Blocs.Count == 0 || mInstances == null)
            return;

        // forceDelay bypasses the 0.1-second throttle; the pass time is recorded before the 0.2
        // check below, so a skipped small move still counts as a pass.
        if (!forceDelay && lastUpdate + delayUpdate > Time.time)
        {
            return;
        }
        // If the tracked block is more than 2 units from the last camera position, FindNewIndex(0,
        // 0) rescans every block.
        if (lastUpdate != 0 && Vector3.Distance((Vector2)mInstances[index].transform.position, (Vector2)lastCameraPosition) > 2.0f)
        {
            FindNewIndex(0, 0);
        }
        lastUpdate = Time.time;

        float mAxe = Camera.main.transform.position.x - lastCameraPosition.x;
        // lastCameraPosition is only updated past this point, so small moves add up until they
        // reach 0.2 units.
        if (Mathf.Abs(mAxe) < 0.2f)
        {
            return;
        }

        mAxe = Mathf.Sign(mAxe);
        int currentAfter = getIndexAfterVisibility((int)mAxe);
        int otherAfter = getIndexAfterVisibility(-1 * (int)mAxe);
        // After the swap, otherAfter is the left edge and currentAfter the right edge whatever the
        // direction; adding one makes the right edge exclusive.
        if(mAxe < 0)
        {
            int temp = otherAfter;
            otherAfter = currentAfter;
            currentAfter = temp;
        }
        currentAfter = looping(currentAfter + 1, mInstancesSpawner.Count);


        lastCameraPosition = Camera.main.transform.position;

        if (lastIndexMin != otherAfter || lastIndexMax != currentAfter)
        {
            lastIndexMin = otherAfter;
            lastIndexMax = currentAfter;
            // The first pass enables and repositions blocks from otherAfter up to before
            // currentAfter; the second disables the wrap from currentAfter back to otherAfter.
            UpdateBlocksVisibility(otherAfter, currentAfter, true, (int)mAxe);
            UpdateBlocksVisibility(currentAfter, otherAfter, false, (int)mAxe);
            FindNewIndex(otherAfter, looping(currentAfter + 1, mInstancesSpawner.Count));
        }


    }

    /// <summary>
    /// Scans ring indices from pMin up to before pMax and moves index and currentHouse to the block
    /// closest to the camera in x and y. It starts from the current block's distance, so a tie
    /// keeps that block; equal pMin and pMax scan the whole ring.
    /// </summary>
    private void FindNewIndex(int pMin, int pMax)
    {
        float mPreviousMin = Vector3.Distance((Vector2)mInstances[index].transform.position, (Vector2)lastCameraPosition);
        do
        {
            float mCurrentMin = Vector3.Distance((Vector2)mInstances[pMin].transform.position, (Vector2)lastCameraPosition);
            if (mCurrentMin < mPreviousMin)
            {
                index = pMin;
                currentHouse = mInstancesSpawner[pMin];
                mPreviousMin = mCurrentMin;
            }
            pMin = looping(pMin + 1, mInstancesSpawner.Count);
        } while (pMin != pMax);
    }

    /// <summary>
    /// Modifie la visibilité d'un bloc
    /// </summary>
    /// <param name="pMin">Indice minimum</param>
    /// <param name="pMax">Indice maximum</param>
    /// <param name="pStatus">Activer/Désactiver</param>
    private void UpdateBlocksVisibility(int pMin, int pMax, bool pStatus, int mDirection)
    {
        // Walks ring indices from pMin up to before pMax, or the full ring when they are equal,
        // and only touches blocks whose state differs. Enabling goes through AddInstance, which
        // places the block next to its neighbour in mDirection; disabling only clears isEnable and
        // leaves the GameObject active.
        do
        {
            if (mInstancesSpawner[pMin].isEnable != pStatus)
            {
                mInstancesSpawner[pMin].isEnable = pStatus;
                if (pStatus)
                {
                    AddInstance(pMin, mDirection);
                }
            }
            pMin = looping(pMin + 1, mInstancesSpawner.Count);
        } while (pMin != pMax);
    }

    /// <summary>
    /// Wraps an index into 0..max-1: looping(5, 5) gives 0 and looping(-1, 5) gives 4; the negative
    /// branch only handles values down to -max.
    /// </summary>
    private int looping(int value, int max)
    {
        if (value >= max)
            return value % max;
        if (value < 0)
            return max + value;
        return value;
    }

    public int GetCurrentBlockID()
    {
        return currentHouse.id;
    }
}
