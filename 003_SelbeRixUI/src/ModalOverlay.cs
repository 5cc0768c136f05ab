using System;
using UnityEngine;

namespace SelbeRix.UI
{
    /// <summary>
    /// Blocks the views below the top modal dialog; ViewManager hands one overlay down the modal
    /// dialogs.
    /// </summary>
    public class ModalOverlay : MonoBehaviour
    {
        protected ViewManager viewManager;

        public void SetViewManager(ViewManager manager)
        {
            viewManager = manager;
        }

        public virtual void Enter(Action<ModalOverlay> callback)
        {
            callback?.Invoke(this);
        }

        /// <summary>
        /// Calls back, then removes the overlay.
        /// </summary>
        public virtual void Exit(Action<ModalOverlay> callback)
        {
            callback?.Invoke(this);
            Destroy(gameObject);
        }
    }
}
