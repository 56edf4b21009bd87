/*
 * Places five of the blocks onto the quads around the one matching the object's z rotation,
 * snapped to 24-degree steps. Each time that quad changes, indexPack moves by one block, so a
 * longer list of blocks cycles through the 15 quads.
 */
using UnityEngine;

public class PlaceBlocks : MonoBehaviour
{
    [SerializeField]
    private GameObject[] blocks;
    [SerializeField]
    private GameObject[] quads;
    private float rot;
    private int indexQuad;
    private int oldQuad;

    private int indexPack = 2;

    void FixedUpdate()
    {
        GetRotation();
        oldQuad = indexQuad;
        // With 15 quads, rot 0 gives 15, which wraps to 0, and rot 24 gives 14, so turning forward
        // lowers indexQuad; the 14/0 pairs below mark a crossing of that wrap.
        indexQuad = quads.Length - (int)((rot / (24)) % 15);
        indexQuad = indexQuad == quads.Length ? 0 : indexQuad;

        if (oldQuad != indexQuad)
        {
            
            if (indexQuad == 14 && oldQuad == 0)
            {
                indexPack--;
            }
            else if (indexQuad == 0 && oldQuad == 14)
            {
                indexPack++;
            }
            else
            {
                indexPack = oldQuad < indexQuad ? indexPack + 1 : indexPack - 1;   
            }
            indexPack = indexPack < 0 ? blocks.Length - 1 : indexPack >= blocks.Length ? 0 : indexPack;

        }
        
        int index;
        int index2;
        for (int i = -2; i < 3; i++) {
            index = (indexPack + i < 0 ? blocks.Length + (indexPack + i) : indexPack + i >= blocks.Length ? (indexPack + i) % blocks.Length : indexPack + i);
            index2 = (indexQuad + i < 0 ? quads.Length + (indexQuad + i) : indexQuad + i >= quads.Length ? (indexQuad + i) % quads.Length : indexQuad + i);
            blocks[index].transform.position = quads[index2].transform.position;
            blocks[index].transform.eulerAngles = quads[index2].transform.eulerAngles;
        }
    }
    private void GetRotation()
    {
        rot = gameObject.transform.eulerAngles.z;

        // Rounds to the nearest multiple of 24: 30 becomes 24, 40 becomes 48, and 350 becomes (350
        // - 14 + 24) % 360 = 0.
        float tmp = rot % 24;
        if (tmp < 12)
            rot = rot - tmp;
        else
            rot = (rot - tmp + 24) % 360;
    }
    public void VerifyPosition()
    {
        GetRotation();
        iTween.RotateTo(gameObject, new Vector3(0, 0, rot), 0.5f);
    }
    public int ReturnPack()
    {
        return indexPack;
    }
}
