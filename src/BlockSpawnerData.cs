/*
 * Holds a block's left and right edge markers and its index, and mirrors its enabled state onto a
 * list of extra objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockSpawnerData : MonoBehaviour
{
    public GameObject LeftRef;
    public GameObject RightRef;
    public int id;

    private bool _isEnable;


    [HideInInspector]
    public bool isEnable
    {
        get { return _isEnable; }
        set { SetEnable(value); }
    }

    [SerializeField]
    public List<GameObject> GameObjectsIfBlockDisable; // A activer quand le block associé est activé pour choper les triggers
    
    public float Size()
    {
        // Width along x from LeftRef to RightRef; it is negative if the markers are swapped.
        return RightRef.transform.position.x - LeftRef.transform.position.x;
    }

    private void SetEnable(bool val)
    {
        // Only a real change touches the listed objects.
        if (_isEnable != val)
        {
            _isEnable = val;
            foreach (GameObject tobj in GameObjectsIfBlockDisable)
            {
                if (tobj != null)
                    tobj.SetActive(val);
            }
        }
    }
}
