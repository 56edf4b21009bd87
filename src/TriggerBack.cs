/*
 * Sends a dropped object home. When its trigger touches a collider whose tag contains Player or
 * Rangement, the object is handed to that character or storage and deactivated.
 */
using UnityEngine;

public class TriggerBack : MonoBehaviour
{
    bool isLock;

    void OnTriggerEnter2D(Collider2D other)
    {
        // isLock stops later trigger callbacks from handing the object over a second time; it is
        // cleared on every enable and disable.
        if (isLock)
            return;

        //Retour vers player
        if (other.tag.Contains("Player"))
        {
            other.gameObject.GetComponent<CharacterAnimationManager>().TriggerBack(this.gameObject);
            gameObject.SetActive(false);
            isLock = true;
        }
        //Retour vers le rangement
        else if (other.tag.Contains("Rangement"))
        {
            other.gameObject.GetComponent<Rangement>().TriggerBack(this.gameObject, false);
            gameObject.SetActive(false);
            isLock = true;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        OnTriggerEnter2D(other);
    }
    void OnDisable()
    {
        isLock = false;
    }
    void OnEnable() 
    {
        isLock = false;
    }
}
