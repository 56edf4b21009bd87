/*
 * Character call-back buttons for the game screen. One second after Start, each button is matched
 * to the character named like the button minus its first three characters; buttons without a match
 * are disabled and get the OFF sound. A button press whistles its character back: the character is
 * reactivated and attached to its current block. It then gets a press and a release, is placed
 * relative to the camera, and is briefly left without collision.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIGame : MonoBehaviour
{
    public AudioClip ButtonCharacterON;
    public AudioClip ButtonCharacterOFF;
    public GameObject[] ButtonsCharacter;
    [HideInInspector]
    public GameObject[] Characters;

    void Start()
    {
        Characters = new GameObject[ButtonsCharacter.Length];
        StartCoroutine(DelayUpdate());
    }

    IEnumerator DelayUpdate()
    {
        // Characters must exist and be active one second after Start. GameObject.Find skips
        // inactive objects, so such a character counts as missing and its button stays disabled.
        yield return new WaitForSeconds(1);

        for (int i = 0; i < ButtonsCharacter.Length; i++)
        {
            // A button named with any three characters followed by Lapin looks up the object named
            // Lapin.
            Characters[i] = GameObject.Find(ButtonsCharacter[i].name.Substring(3));
            if (Characters[i] == null)
            {
                ButtonsCharacter[i].GetComponent<Button>().interactable = false;
                ButtonsCharacter[i].GetComponent<AudioSource>().clip = ButtonCharacterOFF;

            }
            else
            {
                ButtonsCharacter[i].GetComponent<AudioSource>().clip = ButtonCharacterON;
            }
        }
    }

    GameObject FindCharacter(string pName)
    {
        // Searches only the array filled by DelayUpdate; a null result is ignored by
        // WhistleCharacter.
        for (int i = 0; i < Characters.Length; i++)
        {
            if (Characters[i] != null && Characters[i].name == pName)
            {
                return Characters[i];
            }
        }
        return null;
    }

    public void OnPango()
    {
        WhistleCharacter(FindCharacter("Pango"));
    }

    public void OnLapin()
    {
        WhistleCharacter(FindCharacter("Lapin"));
    }

    public void OnRenard()
    {
        WhistleCharacter(FindCharacter("Renard"));
    }

    public void OnEcureuil()
    {
        WhistleCharacter(FindCharacter("Ecureuil"));
    }

    public void OnCochon()
    {
        WhistleCharacter(FindCharacter("Cochon"));
    }

    void WhistleCharacter(GameObject pChar)
    {
        if (pChar != null)
        {
            if (pChar.activeInHierarchy == false)
                pChar.SetActive(true);

            pChar.transform.parent = pChar.GetComponent<ObjectAttach>().currentBlock.transform;
            pChar.SendMessage("MouseDown");
            pChar.SendMessage("MouseUp");
            pChar.GetComponent<CharacterAnimationManager>().Play("Drag");
            pChar.GetComponent<OrderMe>().Order();
            pChar.collider2D.isTrigger = false;
            // x follows the camera, y is twice the camera's y, and z keeps the character's own
            // depth.
            pChar.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y*2, pChar.transform.position.z);
            pChar.transform.eulerAngles = Vector3.zero;
            StartCoroutine(DelayReactivation(pChar));
        }
    }
    IEnumerator DelayReactivation(GameObject pChar)
    {
        pChar.collider2D.enabled = false;
        yield return new WaitForSeconds(0.8f);
        pChar.collider2D.enabled = true;
    }
    
    public void OnExit()
    {
        FindObjectOfType<EnableMainGame>().DisplayMainMenu();
    }

    public void WhistleAllCharacter()
    {
        foreach(GameObject go in Characters)
        {
            WhistleCharacter(go);
        } 
    }
}
