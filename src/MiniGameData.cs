/*
 * Holds one lazily created instance that moves play between the main scene and an additively
 * loaded mini-game. StartChallenge hides the UI, loads the scene, stops the scroller and starts a
 * fade in a random colour. ChallengeLoadingComplete takes the cameras and root and fades out.
 * TransitionEndChallenge or EndMenuChallenge fades the challenge camera, notifies the launcher
 * object and calls BackFromMiniGame, and EndChallenge restores the main camera, destroys the
 * challenge root and clears the flags. The same transitionColor serves both directions; pScroller
 * must be assigned before StartChallenge, and alreadyLoad ignores further starts until
 * EndChallenge.
 */
using System;
using System.Collections;
using UnityEngine;

public class MiniGameData
{
    private GameObject pMainCam;
    private GameObject pChallengeCam;
    private GameObject pChallengeRoot;
    private GameObject pReturnNotif;


    public GameObject myUI;

    private Color transitionColor;
    
    private bool alreadyLoad;
    private bool transitioning;

    public static Color[] TransitionColors =
    {
        new Color(0.38431373f, 0.5803922f, 0.70980394f),
        new Color(0.95686275f, 0.49803922f, 0.45882353f),
        new Color(0.9254902f, 0.3137255f, 0.011764706f),
        new Color(0.9764706f, 0.58431375f, 0.03529412f),
        new Color(1f, 1f, 1f)
    };

    private MiniGameData()
    {
        pDatas = new ArrayList();
    }

    private static MiniGameData instance = null;
    public static MiniGameData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MiniGameData();
            }
            return instance;
        }
    }
    public GameObject GetChallengeCamera
    {
        get { return pChallengeCam; }
    }
    public ArrayList pDatas;
    public bool isTransitionOver;

    public float StartTrasitionTimer;

    public Scroller2 pScroller;

    public static Color GetTransitionColor()
    {
        // Range with int bounds excludes the upper one, so each of the five colours, indices 0 to
        // 4, is equally likely.
        return TransitionColors[UnityEngine.Random.Range(0, TransitionColors.Length)];
    }
    public void StartChallenge(string challengeName, GameObject returnNotif)
    {
        if (alreadyLoad)
        {
            return;
        }
        // The object named UI is looked up once and then cached.
        if (myUI == null)
        {
            myUI = GameObject.Find("UI");
        }
        myUI.SetActive(false);
        alreadyLoad = true;
        pReturnNotif = returnNotif;
        Application.LoadLevelAdditive(challengeName);
        ChallengeLoading();
    }

    /// <summary>
    /// Disables the scroller and records the start time; isTransitionOver stays false until
    /// ChallengeLoadingComplete calls TransitionOver.
    /// </summary>
    private void ChallengeLoading()
    {
        pScroller.enabled = false;
        StartTrasitionTimer = Time.time;
        isTransitionOver = false;

        transitionColor = GetTransitionColor();
        Camera.main.gameObject.GetComponent<CameraFade>().transColor = transitionColor;
        Camera.main.gameObject.GetComponent<CameraFade>().Intro();
    }
    private void TransitionOver()
    {
        // Deactivates the scroller object; TransitionEndChallenge, EndChallenge and
        // EndMenuChallenge each reactivate it.
        pScroller.gameObject.SetActive(false);
        isTransitionOver = true;
    }

    public void ChallengeLoadingComplete(GameObject mainCamera, GameObject miniGameCamera, GameObject miniGameRoot)
    {
        TransitionOver();
        pMainCam = mainCamera;
        pChallengeCam = miniGameCamera;
        pChallengeRoot = miniGameRoot;
        // When the mini-game reuses the main camera, only the fade-out runs; the references are
        // still stored so the ending methods can use them.
        if (mainCamera == miniGameCamera)
        {
            Camera.main.gameObject.GetComponent<CameraFade>().Outro();
            return;
        }

        pMainCam.SetActive(false);
        pMainCam.GetComponent<DisableWithMe>().enabled = false;
        pChallengeCam.SetActive(true);
        // Camera.main is read after the swap, so the colour and Outro go to whichever enabled
        // MainCamera-tagged camera remains.
        Camera.main.gameObject.GetComponent<CameraFade>().transColor = transitionColor;
        Camera.main.gameObject.GetComponent<CameraFade>().Outro();

        miniGameCamera.SetActive(true);
    }
    public void TransitionEndChallenge()
    {
        pScroller.gameObject.SetActive(true);
     
        StartTrasitionTimer = Time.time;
        isTransitionOver = false;

        pChallengeCam.GetComponent<CameraFade>().transColor = transitionColor;
        pChallengeCam.GetComponent<CameraFade>().Intro();
        pChallengeCam.GetComponent<AudioListener>().enabled = false;
        // Moves the main camera's x to the launcher object's, then calls ChallengeComplet on the
        // first matching launcher component, falling back to SendMessage on the object for any
        // other type.
        if (pReturnNotif != null)
        {
            pMainCam.transform.position = new Vector3(pReturnNotif.transform.position.x, pMainCam.transform.position.y, pMainCam.transform.position.z);
            if (pReturnNotif.GetComponent<CloudsMiniGameLauncher>() != null)
            {
                pReturnNotif.GetComponent<CloudsMiniGameLauncher>().ChallengeComplet();
            }
            else if (pReturnNotif.GetComponent<DinoMiniGameLauncher>() != null)
            {
                pReturnNotif.GetComponent<DinoMiniGameLauncher>().ChallengeComplet();
            }
            else if (pReturnNotif.GetComponent<SinkMiniGameLauncher>() != null)
            {
                pReturnNotif.GetComponent<SinkMiniGameLauncher>().ChallengeComplet();
            }
            else if (pReturnNotif.GetComponent<MiniGameLauncherTouch>() != null)
            {
                pReturnNotif.GetComponent<MiniGameLauncherTouch>().ChallengeComplet();
            }
            else if (pReturnNotif.GetComponent<CarManager>() != null)
            {
                pReturnNotif.GetComponent<CarManager>().ChallengeComplet();
            }
            else
            {
                pReturnNotif.SendMessage("ChallengeComplet");
            }

        }
        pMainCam.GetComponent<CameraFade>().BackFromMiniGame();
    }
    /// <summary>
    /// Only this method clears alreadyLoad and transitioning, so neither StartChallenge nor
    /// EndMenuChallenge acts again until it runs. It also re-enables the scroller, which
    /// TransitionEndChallenge leaves disabled.
    /// </summary>
    public void EndChallenge()
    {
        pScroller.gameObject.SetActive(true);
        if (pReturnNotif != null)
        {
            pMainCam.transform.position = new Vector3(pReturnNotif.transform.position.x, pMainCam.transform.position.y, pMainCam.transform.position.z);
        }
        pMainCam.SetActive(true);
        pMainCam.GetComponent<DisableWithMe>().enabled = true;
        GameObject.Destroy(pChallengeRoot);
        alreadyLoad = false;
        transitioning = false;
        pScroller.enabled = true;
    }
    public void EndMenuChallenge()
    {
        // The scroller object is reactivated even when a repeat call returns at the transitioning
        // guard below.
        pScroller.gameObject.SetActive(true);
        if (transitioning)
        {
            return;
        }
        transitioning = true;
        StartTrasitionTimer = Time.time;
        isTransitionOver = false;

        pChallengeCam.GetComponent<CameraFade>().transColor = transitionColor;
        pChallengeCam.GetComponent<CameraFade>().Intro();
        pChallengeCam.GetComponent<AudioListener>().enabled = false;
        if (pReturnNotif != null)
        {
            pMainCam.transform.position = new Vector3(pReturnNotif.transform.position.x, pMainCam.transform.position.y, pMainCam.transform.position.z);
            // This chain has no SinkMiniGameLauncher branch, so such a launcher receives
            // ChallengeAborted through SendMessage.
            if (pReturnNotif.GetComponent<CloudsMiniGameLauncher>() != null)
            {
                pReturnNotif.GetComponent<CloudsMiniGameLauncher>().ChallengeAborted();
            }
            else if (pReturnNotif.GetComponent<DinoMiniGameLauncher>() != null)
            {
                pReturnNotif.GetComponent<DinoMiniGameLauncher>().ChallengeAborted();
            }
            else if (pReturnNotif.GetComponent<MiniGameLauncherTouch>() != null)
            {
                pReturnNotif.GetComponent<MiniGameLauncherTouch>().ChallengeAborted();
            }
            else if (pReturnNotif.GetComponent<CarManager>() != null)
            {
                pReturnNotif.GetComponent<CarManager>().ChallengeAborted();
            }
            else
            {
                pReturnNotif.SendMessage("ChallengeAborted");
            }
        }
        pMainCam.GetComponent<CameraFade>().BackFromMiniGame();

        pScroller.enabled = true;
    }
}
