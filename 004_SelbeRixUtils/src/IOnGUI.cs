using System;
using System.Collections.Generic;

namespace SelbeRix.Utils
{
    /// <summary>
    /// An alert drawn with immediate-mode GUI, once a frame, until it asks to close.
    /// </summary>
    public interface IOnGUI
    {
        void Init(int guiId, string title, string message, Dictionary<string, Action> actions);

        void OnGUI();

        bool ShouldCloseWindow();
    }
}
