/*
 * Acts as a menu button. A touch disables its collider and runs QuickMainMenu, which hides the
 * buttons, fades the main camera in a random transition colour and waits for the transition
 * material's _Ttime to reach zero. It then gives the menu root and touchTruc to EnableMainGame and
 * shows the level. OnEnable restores the first child and the collider so the button works again;
 * Start additively loads Scene1 when isLoading is set.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections;

public class GoToLevel : Touchable {
    [SerializeField]
    private GameObject rootMenu;
    [SerializeField]
    private GameObject touchTruc;
    [SerializeField]
    private GameObject transition;
    [SerializeField]
    private GameObject boutons;
    [SerializeField]
    private GameObject playClick;
    [SerializeField]
    private GameObject Loading;
    public bool isLoading;
	public float delay = 2;
    protected override void OnEnable()
    {
        base.OnEnable();
        transform.GetChild(0).gameObject.SetActive(true);
        collider2D.enabled = true;

    }
    public void Start()
    {
        if (isLoading)
        {
            Application.LoadLevelAdditive("Scene1");
        }
    }
    public override void OnTouch()
    {
        StartCoroutine(QuickMainMenu());
        collider2D.enabled = false;
    }
    private IEnumerator QuickMainMenu()
    {
        boutons.transform.parent.gameObject.GetComponent<AutoEnable>().StopAllCoroutines();
        boutons.SetActive(false);

        Color pTransColor = MiniGameData.GetTransitionColor();

        Camera.main.gameObject.GetComponent<CameraFade>().transColor = pTransColor;
        Camera.main.gameObject.GetComponent<CameraFade>().pTarget.renderer.materials[0].SetColor("_Color", pTransColor);
        yield return new WaitForEndOfFrame();
        Camera.main.GetComponent<CameraFade>().Intro();
        Camera.main.GetComponent<CameraFade>().callBack = ForceTransitionActivation;
        float pTransition;

        // Polls once per frame until _Ttime drops to zero or below; nothing in this class lowers
        // it.
        do
        {
            yield return new WaitForEndOfFrame();
            pTransition = transition.renderer.materials[0].GetFloat("_Ttime");
        }
        while (pTransition > 0);

        EnableMainGame pTmp = FindObjectOfType<EnableMainGame>();
        
        pTmp.touchTruc = touchTruc;

        rootMenu.SetActive(false);

        pTmp.MainUIRoot = rootMenu;
        pTmp.DisplayLevel(pTransColor, 3);
        // Resets _Ttime to 1.6 so a later run of the wait loop starts above zero instead of
        // passing at once.
        transition.renderer.materials[0].SetFloat("_Ttime", 1.6f);
        Loading.SetActive(false);
    }
    private void ForceTransitionActivation()
    {
        transition.SetActive(true);
    }
}
