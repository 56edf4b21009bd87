/*
 * Fills a storage piece with objects when the scene wakes. It instantiates a random number of
 * random picks, then one copy of each forced entry. Each copy is registered with the NightByBlocks
 * above it, put straight into the Rangement without animation, and added to the room. At the end
 * of Awake the component destroys itself, so the filling happens once per instance.
 */
using UnityEngine;

public class StoreObjects : MonoBehaviour
{
    // Members
    public LightDetector currentRoom;                 // Room where the storage is present
    public GameObject[] ObjectsForcedStore;             // List of object to store
    public GameObject[] ObjectsRandomelyStored;         // List of object to store
    private Rangement pRangement;                                 // The storage
    private NightByBlocks pNightByBlocks;

    /// <summary>
    /// Create the objects at the main awake, and store it by code, without animation
    /// </summary>
    void Awake()
    {
        pRangement = GetComponent<Rangement>();

        Transform pFind = transform;
        // Gets the NightByBlocks on this object or its nearest parent; CreateObj registers every
        // new object with it.
        while (pNightByBlocks == null && pFind != null)
        {
            pNightByBlocks = GetComponentInParent<NightByBlocks>();
            pFind = pFind.parent;
        }

        // Random create
        if (ObjectsRandomelyStored != null && ObjectsRandomelyStored.Length > 0)
        {
            // Random.Range with ints excludes the upper bound, so the draw count runs from 0 to
            // the array length. With 3 entries, 0 to 3 objects are made, and the same entry can be
            // picked more than once.
            int rand = Random.Range(0, ObjectsRandomelyStored.Length + 1);
            for (int i = 0; i < rand; i++)
            {
                int index = Random.Range(0, ObjectsRandomelyStored.Length);
                CreateObj(index, ObjectsRandomelyStored);
            }
        }
        // Forced Create
        if (ObjectsForcedStore != null && ObjectsForcedStore.Length > 0)
        {
            for (int i = 0; i < ObjectsForcedStore.Length; i++)
            {
                CreateObj(i, ObjectsForcedStore);
            }
        }
        // Destroy
        Destroy(this);
    }

    void CreateObj(int index, GameObject[] list)
    {
        // Create and Store Objects
        if (pRangement.CheckContainable(list[index]))
        {
            GameObject pOb = GameObject.Instantiate(list[index]) as GameObject;
            pNightByBlocks.AddObject(pOb);

            pRangement.TriggerBack(pOb, true);

            // Drops the last seven characters, the "(Clone)" suffix Unity appends on Instantiate,
            // so the copy keeps its prefab's name.
            pOb.name = pOb.name.Substring(0, pOb.name.Length - 7);

            pOb.transform.localScale = Vector3.one;

            // Add to Rooms
            if (currentRoom != null)
            {
                currentRoom.AddObjectInRoom(pOb);

                // Storage listed as always lit gets its light refreshed with the current day light
                // after each object is added.
                if (currentRoom.changeLight.rangementAlwaysWithLight.Contains(gameObject))
                {
                    currentRoom.changeLight.OnChange(gameObject, GSeason.Instance.LightByDay);
                }
            }
        }
        else
        {
            Debug.LogError("Error : " + gameObject.name + " cannot contain object " + list[index]);
        }
    }
}
