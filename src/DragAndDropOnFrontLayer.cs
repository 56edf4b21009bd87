/*
 * Lifts an object and all its children to the "UI" sorting layer while its SimplePanGesture pans,
 * then restores the sorting layer that was read when the component was last enabled once the pan
 * completes. OnEnable and OnDisable pair the event subscriptions, so handlers never stack across
 * enable cycles.
 */
using UnityEngine;
 
public class DragAndDropOnFrontLayer : MonoBehaviour {
        private string initSortingLayerName;
        public void OnEnable()
        {
            gameObject.GetComponent<TouchScript.Gestures.Simple.SimplePanGesture>().Panned += PannedHandler;
            gameObject.GetComponent<TouchScript.Gestures.Simple.SimplePanGesture>().PanCompleted += HandlePanCompleted;
            // Read on each enable, so a sorting layer change made while the component was disabled
            // becomes the value restored after a pan.
            initSortingLayerName = gameObject.GetSortingLayerRecursive();
        }
        // On recupere le SortingLayer initial pour le remettre a la fin du D&D
        void HandlePanCompleted (object sender, System.EventArgs e)
        {
            gameObject.SetLayerRecursive(initSortingLayerName);
        }
 
        public void OnDisable()
        {
            gameObject.GetComponent<TouchScript.Gestures.Simple.SimplePanGesture>().Panned -= PannedHandler;
            gameObject.GetComponent<TouchScript.Gestures.Simple.SimplePanGesture>().PanCompleted -= HandlePanCompleted;
        }
 
        public void PannedHandler(object sender, System.EventArgs e)
        {
            gameObject.SetLayerRecursive("UI");
        }
    }
