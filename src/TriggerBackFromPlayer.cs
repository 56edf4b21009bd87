/*
 * Trigger child of a character that brings it back into the house. Touching a Furniture-tagged
 * collider starts that furniture's interaction, and touching a Rangement-tagged one stores the
 * character. On success the parent's body turns kinematic and this trigger is deactivated;
 * OnEnable turns physics back on.
 */
using UnityEngine;

public class TriggerBackFromPlayer : MonoBehaviour
{
    CharacterAnimationManager pChar;
    bool isLock = false;

    [HideInInspector]
    public CharacterInteraction Owner;

    void Start()
    {
        pChar = GetComponentInParent<CharacterAnimationManager>();
    }
    void OnEnable()
    {
        transform.parent.rigidbody2D.isKinematic = false;
        isLock = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // After one handled contact, isLock blocks further enter and stay callbacks until the next
        // disable or enable, even when the storage refused the character.
        if (isLock)
            return;

        //Retour vers objet meuble
        if (other.tag.Contains("Furniture"))
        {
            Interraction(other.gameObject);
            isLock = true;
        }
        //Retour vers rangement
        else if (other.tag.Contains("Rangement"))
        {
            SetCharacterInStorage(other.gameObject);
            isLock = true;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        OnTriggerEnter2D(other);
    }
    #region PRIVATE METHOD
    void SetCharacterInStorage(GameObject pGo)
    {
        pChar.EquipStuff(null);

        // The character is unequipped before the attempt. SetCharacterStorageID gets true only
        // when the storage's parent is named Frigo.
        if (pGo.GetComponent<Rangement>().TriggerBack(gameObject, false))
        {
            //Si on est parti dans un storage, dans un storage, on prévient le characterAnimationManager qu'il est à l'abris dans la maison
            gameObject.SetActive(false);
            transform.parent.rigidbody2D.isKinematic = true;

            pChar.SetCharacterStorageID(pGo.transform.parent.name == "Frigo");
        }

    }

    void Interraction(GameObject pGo)
    {
        Owner = pGo.GetComponent<CharacterInteraction>();

        // Furniture without CharacterInteraction only receives a CharacterInteraction message with
        // the character; the trigger stays active and physics are unchanged.
        if (Owner == null)
        {
            pGo.SendMessage("CharacterInteraction", transform.parent.gameObject);
            return;
        }
        //spécial debug
        if (Owner.stuffNeeded == string.Empty || pChar.GetEquipementName().Contains(Owner.stuffNeeded) == false)
            pChar.EquipStuff(null);

        Owner.ActionWithCharacter(transform.parent.gameObject);
        transform.parent.rigidbody2D.isKinematic = true;

        gameObject.SetActive(false);
    }
    #endregion
    void OnDisable()
    {
        isLock = false;
    }
}
