/*
 * A three-button alert box drawn with Unity's immediate-mode GUI. Init stores the title, the
 * message and three label/action pairs taken by position from a dictionary. OnGUI, called on every
 * GUI pass, draws the box only after a successful Init. Clicking any button runs its action, if
 * there is one, and raises a flag that the owner polls through ShouldCloseWindow; the dialog never
 * hides itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SelbeRix.Utils
{
    internal class AlertDialogEditorThree : IOnGUI
    {
        bool            isInitialized           = false;
        int             mGuiId                  = 0;

        // Text of the title of message box.
        string          alertTitle;

        // Text of the message box.
        string          alertMessage;

        // Label text for OK button.
        string          alertOkLabel;

        // Label text for cancel button.
        string          alertCancelLabel;

        // Label text for neutral button.
        string          alertNeutralLabel;

        // Actions for cancel button.
        System.Action   alertActionCancel;

        // Actions for ok button.
        System.Action   alertActionOk;

        // Actions for neutral button.
        System.Action   alertActionNeutral;

        // Scroll view of the alert .
        Vector2         scrollPosition;

        // Whether the window should be closed.
        bool            shouldCloseWindow       = false;

        public void Init(
            int guiId,
            string title,
            string message,
            Dictionary<string, System.Action> actions)
        {
            // With a null dictionary or fewer than three entries, nothing is stored and
            // isInitialized stays false, so OnGUI draws nothing.
            if (actions == null || actions.Count < 3)
            {
                return;
            }

            mGuiId              = guiId;
            alertTitle          = title;
            alertMessage        = message;
            // Entries are read by enumeration position: first is cancel, second OK, third neutral;
            // any entries after the third are ignored.
            alertCancelLabel    = actions.Keys.ElementAt(0);
            alertActionCancel   = actions.Values.ElementAt(0);
            alertOkLabel        = actions.Keys.ElementAt(1);
            alertActionOk       = actions.Values.ElementAt(1);
            alertNeutralLabel   = actions.Keys.ElementAt(2);
            alertActionNeutral  = actions.Values.ElementAt(2);
            isInitialized       = true;
        }

        public bool ShouldCloseWindow()
        {
            return shouldCloseWindow;
        }

        public void OnGUI()
        {
            if (!isInitialized)
                return;

            // Lower GUI.depth draws in front, so a larger guiId places this dialog above GUI drawn
            // at higher depths.
            GUI.depth = -1 * mGuiId;

            // On a 1920x1080 screen: width 1536, height 270, top 405, left 192, a box centered on
            // screen.
            int width       = Screen.width * 4 / 5;
            int height      = Screen.height / 4;
            int top         = (Screen.height - height) / 2;
            int left        = (Screen.width - width) / 2;

            // This the title.
            GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
            labelStyle.alignment = TextAnchor.UpperCenter;
            GUI.Box(new Rect(left, top, width, height), "");
            GUILayout.BeginArea(new Rect(left, top, width, height));

            // Set title text of the message box.
            GUILayout.Label(alertTitle, labelStyle);
            GUILayout.Space(5);

            // Set message text in message box.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);

            GUILayout.Label(alertMessage, labelStyle);
            GUILayout.EndScrollView();

            // Reserves the lower part of the area so the layout content tends to stay above the
            // buttons, which are drawn afterwards with absolute rectangles.
            GUILayout.Space(height / 4);


            GUILayout.EndArea();

            // For 1920x1080: buttons are 512x67 at y 608, flush with the bottom edge of the box;
            // OK sits at x 192, cancel at 1216 and neutral at 704, filling the width.
            int buttonWidth     = width / 3;
            int buttonHeight    = height / 4;
            int buttonTop       = top + height - buttonHeight;
            // This is ok button.
            if (GUI.Button(new Rect(left, buttonTop, buttonWidth, buttonHeight), alertOkLabel))
            {
                // A null action is allowed; the click still sets the close flag.
                if (alertActionOk != null)
                {
                    alertActionOk();
                }

                // The flag is never reset, and the buttons keep being drawn until the owner stops
                // calling OnGUI.
                shouldCloseWindow = true;
            }

            // This is cancel button.
            int leftCancel      = left + width - buttonWidth;

            if (GUI.Button(new Rect(leftCancel, buttonTop, buttonWidth, buttonHeight), alertCancelLabel))
            {
                if (alertActionCancel != null)
                {
                    alertActionCancel();
                }

                shouldCloseWindow = true;
            }

            // This is neutral button.
            int leftNeutral     = left + width / 2 - buttonWidth / 2;

            if (GUI.Button(new Rect(leftNeutral, buttonTop, buttonWidth, buttonHeight), alertNeutralLabel))
            {
                if (alertActionNeutral != null)
                {
                    alertActionNeutral();
                }

                shouldCloseWindow = true;
            }
        }
    }
}
