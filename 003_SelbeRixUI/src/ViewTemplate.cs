using UnityEngine;

namespace SelbeRix.UI
{
    /// <summary>
    /// A view template: ViewManager clones value for the views of this name, caches the view on
    /// close when cache is set, and sorts dialogs and huds by sortingOrder.
    /// </summary>
    [System.Serializable]
    public class ViewTemplate
    {
        public string name;
        public RectTransform value;
        public bool cache;
        public int sortingOrder;
    }
}
