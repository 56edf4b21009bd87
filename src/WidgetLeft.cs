/*
 * Turns five widgets one place around their tag cycle when the one tagged EyeLeft is touched. Each
 * widget is looked up by tag first, then tweened along a named iTween path for one second after a
 * one-second delay and given its next tag.
 */
using UnityEngine;

public class WidgetLeft : Touchable
{

    GameObject centerWidget;
    GameObject butLeftWidget;
    GameObject butRightWidget;
    GameObject rightWidget;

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
        rightWidget = GameObject.FindGameObjectWithTag("EyeRight");

        // Tags change at once while movement waits a second, so a touch during the tween already
        // sees the new order: self becomes Mouth, Mouth EyeRight, EyeRight Plate, Fork EyeLeft and
        // Plate Fork.
        if (gameObject.tag == "EyeLeft")
        {
            iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("WidgetLeft"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            gameObject.tag = "Mouth";
            iTween.MoveTo(centerWidget, iTween.Hash("path", iTweenPath.GetPath("WidgetLeft2"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            centerWidget.tag = "EyeRight";
            iTween.MoveTo(rightWidget, iTween.Hash("path", iTweenPath.GetPath("WidgetLeft3"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            rightWidget.tag = "Plate";
            iTween.MoveTo(butLeftWidget, iTween.Hash("path", iTweenPath.GetPath("WidgetLeft5"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            butLeftWidget.tag = "EyeLeft";
            iTween.MoveTo(butRightWidget, iTween.Hash("path", iTweenPath.GetPath("WidgetLeft4"), "time", 1, "delay", 1, "looptype", iTween.LoopType.none));
            butRightWidget.tag = "Fork";
        }
    }
}
