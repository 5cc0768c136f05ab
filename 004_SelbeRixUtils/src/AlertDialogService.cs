using UnityEngine;
using System;
using System.Collections.Generic;

namespace SelbeRix.Utils
{
    /// <summary>
    /// Shows alerts with one, two or three buttons and draws every open one each frame; an alert
    /// is dropped once a click asks it to close.
    /// </summary>
    public class AlertDialogService : MonoBehaviour
    {
        private static AlertDialogService instance;
        private static int lastGuiId = 0;

        private readonly List<IOnGUI> alerts = new List<IOnGUI>();

        /// <summary>
        /// The number of actions picks the alert: three or more, two, or one (fewer draw nothing).
        /// </summary>
        public static IOnGUI Show(string title, string message, Dictionary<string, Action> actions)
        {
            if (instance == null)
            {
                instance = new GameObject("AlertDialogService").AddComponent<AlertDialogService>();
            }

            int count = actions == null ? 0 : actions.Count;
            IOnGUI alert = count >= 3 ? new AlertDialogEditorThree() : count == 2 ? (IOnGUI)new AlertDialogEditorTwo() : new AlertDialogEditorOne();
            alert.Init(++lastGuiId, title, message, actions);
            instance.alerts.Add(alert);
            return alert;
        }

        private void OnGUI()
        {
            foreach (IOnGUI alert in alerts.ToArray())
            {
                alert.OnGUI();
                if (alert.ShouldCloseWindow())
                {
                    alerts.Remove(alert);
                }
            }
        }
    }
}
