/*
 * Start runs CheckLock while isUnlock is false; CheckLock sets the "ActiveLevel" tag when isUnlock
 * is true.
 */
using UnityEngine;

public class MenuBlockInAppManager : MonoBehaviour
{

    public bool isUnlock;

    void Start()
    {
        if (!isUnlock)
        {
            CheckLock();
        }
    }

    void CheckLock()
    {
        if (isUnlock)
        {
            gameObject.tag = "ActiveLevel";
        }
    }
}
