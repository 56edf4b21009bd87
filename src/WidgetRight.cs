/*
 * Turns five widgets one place around their tag cycle when the one tagged EyeRight is touched.
 * Each widget is looked up by tag first, then tweened along a named iTween path for one second
 * after a one-second delay and given its next tag.
 */
using UnityEngine;

public class WidgetRight : Touchable
{
    GameObject centerWidget;
    GameObject butLeftWidget;
    GameObject butRightWidget;
    GameObject leftWidget;

    void Start()
    {

    }

    void Update()
    {

    }

    public override void OnTouch()
    {

        centerWidget = GameObject.FindGameObjectWithTag("Mouth");
        butLeftWidget = GameObject.FindGameObjectWithTag("Fork");
        butRightWidget = GameObject.FindGameObjectWithTag("Plate");
        leftWidget = GameObject.FindGameObjectWithTag("EyeLeft");

        // Tags change at once while movement waits a second: self becomes Mouth, Mouth EyeLeft,
        // EyeLeft Fork, Fork Plate and Plate EyeRight, the reverse of WidgetLeft's cycle.
        if (gameObject.tag == "EyeRight")
        {
            iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("WidgetRight"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            gameObject.tag = "Mouth";
            iTween.MoveTo(centerWidget, iTween.Hash("path", iTweenPath.GetPath("WidgetRight2"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            centerWidget.tag = "EyeLeft";
            iTween.MoveTo(leftWidget, iTween.Hash("path", iTweenPath.GetPath("WidgetRight3"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            leftWidget.tag = "Fork";
            iTween.MoveTo(butLeftWidget, iTween.Hash("path", iTweenPath.GetPath("WidgetRight4"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            butLeftWidget.tag = "Plate";
            iTween.MoveTo(butRightWidget, iTween.Hash("path", iTweenPath.GetPath("WidgetRight5"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            butRightWidget.tag = "EyeRight";
        }

    }


}
