/*
 * Shows a two-button confirmation box drawn with Unity's immediate-mode GUI. Init needs at least
 * two dictionary entries and treats the first as cancel and the second as OK. Until Init succeeds,
 * OnGUI draws nothing. Either button runs its callback and sets the flag that ShouldCloseWindow
 * reports. OnGUI does not read that flag itself, so the caller decides when to stop drawing.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using SelbeRix.Common;

namespace SelbeRix.Utils
{
    internal class AlertDialogEditorTwo : IOnGUI
    {
        private bool isInitialized = false;
        private int mGuiId = 0;
        private string alertTitle;
        private string alertMessage;
        
        private string alertOkLabel;
        private string alertCancelLabel;
        
        private Action alertActionCancel;
        private Action alertActionOk;
        
        private bool shouldCloseWindow = false;

        private Vector2 scrollPosition;

        public void Init(
            int guiId,
            string title, string message, 
            Dictionary<string, System.Action> actions)
        {
            // With fewer than two entries the dialog stays uninitialized and never draws, and any
            // entries past the second are ignored.
            if(actions == null || actions.Count < 2)
            {
                return;
            }
            
			mGuiId = guiId;
            alertTitle = title;
            alertMessage = message;
            
			// The order matters: index 0, shown on the right, is cancel, and index 1, shown on the
			// left, is OK.
			alertCancelLabel = actions.Keys.ElementAt(0);
            alertActionCancel = actions.Values.ElementAt(0);
            
			alertOkLabel = actions.Keys.ElementAt(1);
            alertActionOk = actions.Values.ElementAt(1);
            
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

            // A larger guiId gives a lower depth, which Unity draws in front.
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

            // == Scrollable Text area ==
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            GUILayout.Label(alertMessage, styleCenter);

            GUILayout.EndScrollView();
            // Reserves the bottom quarter of the area so that the message does not run under the
            // buttons, which are drawn after EndArea in absolute coordinates.
            GUILayout.Space(hHeight/4);
            // == Scrollable Text area ==

            GUILayout.EndArea();

            // On a 1000x800 screen both buttons are 400x50 at y=450. OK sits at x=100 and cancel
            // at x=500, so together they span the box's full width without overlapping.
            int buttonWidth = wWidth / 2;
            int buttonHeight = (hHeight / 4);
            int buttonXOk = wDialogCenter;
            int buttonXCancel = wDialogCenter + wWidth - buttonWidth;
            int buttonY = (hDialogCenter + hHeight) - buttonHeight;

            if (GUI.Button(new Rect(buttonXOk, buttonY, buttonWidth, buttonHeight), alertOkLabel))
            {
                if(alertActionOk != null)
                {
                    alertActionOk();
                }

                shouldCloseWindow = true;
            }

            // Both buttons are checked on every GUI event, and because their rectangles do not
            // overlap, one click triggers at most one callback.
            if (GUI.Button(new Rect(buttonXCancel, buttonY, buttonWidth, buttonHeight), alertCancelLabel))
            {
                if(alertActionCancel != null)
                {
                    alertActionCancel();
                }

                shouldCloseWindow = true;
            }
        }
    }
}
