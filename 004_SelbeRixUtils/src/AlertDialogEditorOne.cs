/*
 * Shows an alert box with a title, a scrollable message and a single button, drawn with Unity's
 * immediate-mode GUI. Init must succeed first, or OnGUI draws nothing. A click runs the stored
 * callback and sets the flag that ShouldCloseWindow reports, but OnGUI keeps drawing until its
 * caller stops invoking it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using SelbeRix.Common;

namespace SelbeRix.Utils
{
    internal class AlertDialogEditorOne : IOnGUI
    {
        private bool isInitialized = false;
        private int mGuiId = 0;
        private string alertTitle;
        private string alertMessage;
        private string alertCancelLabel;
        private Action alertActionCancel;
        private bool shouldCloseWindow = false;

        private Vector2 scrollPosition;
        
        public void Init(int guiId, string title, string message, Dictionary<string, System.Action> actions)
        {
            // A null or empty dictionary leaves the dialog uninitialized, so OnGUI draws nothing
            // and ShouldCloseWindow stays false.
            if(actions == null || actions.Count < 1)
            {
                return;
            }
            
			mGuiId = guiId;
            alertTitle = title;
            alertMessage = message;
            
			// Uses the first entry in the dictionary's enumeration order and ignores any further
			// entries.
			alertCancelLabel = actions.Keys.ElementAt(0);
            alertActionCancel = actions.Values.ElementAt(0);
            
            isInitialized = true;
        }

        public bool ShouldCloseWindow()
        {
            return shouldCloseWindow;
        }

        public void OnGUI()
        {
			if (!isInitialized)
				return;

            // Negating the id gives a larger guiId a lower depth, and Unity draws lower depths in
            // front.
            GUI.depth = -1 * mGuiId;

            //Size of the window
            int wWidth = Screen.width * 4 / 5;
            int hHeight = Screen.height / 4;

            //center window
            int hDialogCenter = (Screen.height - hHeight) / 2;
            int wDialogCenter = (Screen.width - wWidth) / 2;

            //styles
            GUIStyle styleCenter = new GUIStyle(GUI.skin.GetStyle("Label"));
            styleCenter.alignment = TextAnchor.UpperCenter;

            GUI.Box(new Rect(wDialogCenter, hDialogCenter, wWidth, hHeight), "");
            GUILayout.BeginArea(new Rect(wDialogCenter, hDialogCenter, wWidth, hHeight));

            GUILayout.Label(alertTitle, styleCenter);
            GUILayout.Space(5);

            // == Text area ==
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            GUILayout.Label(alertMessage, styleCenter);
            
			GUILayout.EndScrollView();
            // Keeps the scroll view out of the box's bottom quarter, which is where the button is
            // later drawn in absolute coordinates.
            GUILayout.Space(hHeight/4);

            // == End text area ==
            GUILayout.EndArea();

            // On a 1000x800 screen the box is 800x200 at (100,300) and the button is 400x50 at
            // (500,450), filling the right half of the box's bottom quarter.
            int buttonWidthSingle = wWidth / 2;
            int buttonHeightSingle = (hHeight / 4);
            int buttonXCancelSingle = wDialogCenter + wWidth - buttonWidthSingle;
            int buttonYSingle = (hDialogCenter + hHeight) - buttonHeightSingle;

            if (GUI.Button(new Rect(buttonXCancelSingle, buttonYSingle, buttonWidthSingle, buttonHeightSingle), alertCancelLabel))
            {
                if(alertActionCancel != null)
                {
                    alertActionCancel();
                }

                // Nothing clears this flag, so after one click ShouldCloseWindow always returns
                // true.
                shouldCloseWindow = true;
            }
        }
    }
}
