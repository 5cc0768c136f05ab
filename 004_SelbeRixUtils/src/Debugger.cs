using UnityEngine;

namespace SelbeRix.Utils
{
    /// <summary>
    /// Logs through Unity's Debug with the caller's tag in front of the message.
    /// </summary>
    public static class Debugger
    {
        public static void LogFormat(string tag, string format, params object[] args)
        {
            Debug.Log("[" + tag + "] " + string.Format(format, args));
        }

        public static void LogWarningFormat(string tag, string format, params object[] args)
        {
            Debug.LogWarning("[" + tag + "] " + string.Format(format, args));
        }
    }
}
