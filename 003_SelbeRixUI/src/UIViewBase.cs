using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using SelbeRix.Utils;

namespace SelbeRix.UI
{
    /// <summary>
    /// Base of every view that ViewManager shows, and of ViewManager itself: its names, its
    /// manager, alpha and input through a CanvasGroup on the view, loading, and the enter and exit
    /// hooks that ViewManager calls.
    /// </summary>
    public class UIViewBase : MonoBehaviour
    {
        /// <summary>
        /// Raised with the view later in the frame in which OnLoad ran, never inside that call.
        /// </summary>
        public UnityEvent<UIViewBase> onLoadEndOfFrame = new UnityEvent<UIViewBase>();

        /// <summary>
        /// When set, disabled parent views leave this view interactable.
        /// </summary>
        public bool ignoreParentInteractable = false;

        private string _viewName;
        private string _templateName;
        private ViewManager _viewManager;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public string viewName { get { return _viewName; } }
        public string templateName { get { return _templateName; } }
        public ViewManager viewManager { get { return _viewManager; } }

        public void SetViewName(string name) { _viewName = name; }
        public void SetTemplateName(string name) { _templateName = name; }
        public void SetViewManager(ViewManager manager) { _viewManager = manager; }

        private CanvasGroup canvasGroup { get { return gameObject.GetAddComponent<CanvasGroup>(); } }

        public float alpha
        {
            get { return canvasGroup.alpha; }
            set { canvasGroup.alpha = value; }
        }

        public void SetEnable()
        {
            canvasGroup.interactable = true;
        }

        public void SetDisable()
        {
            canvasGroup.interactable = false;
        }

        /// <summary>
        /// False when this view is disabled or, unless it ignores its parents, a parent view is.
        /// </summary>
        public bool IsInteractable()
        {
            if (!canvasGroup.interactable)
                return false;
            if (ignoreParentInteractable)
                return true;
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
            {
                UIViewBase parentView = parent.GetComponent<UIViewBase>();
                if (parentView != null && !parentView.canvasGroup.interactable)
                    return false;
            }
            return true;
        }

        public virtual void OnLoad(object args)
        {
            this.StartCoroutine(RaiseLoadEndOfFrame());
        }

        private IEnumerator RaiseLoadEndOfFrame()
        {
            yield return new WaitForEndOfFrame();
            this.onLoadEndOfFrame.Invoke(this);
        }

        public virtual void OnEnterBegin() { }
        public virtual void OnEnterEnd() { }
        public virtual void OnExitBegin() { }
        public virtual void OnExitEnd() { }
        public virtual void OnUnload() { }
    }
}
