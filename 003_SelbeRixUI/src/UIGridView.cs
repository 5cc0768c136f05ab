using System;
using UnityEngine;

namespace SelbeRix.UI
{
    /// <summary>
    /// A grid of item views; here only its item and the base of its item views.
    /// </summary>
    public class UIGridView : MonoBehaviour
    {
        /// <summary>
        /// An item of the grid. Setting a property tells the view that shows the item, with the
        /// property's name as the key.
        /// </summary>
        public class GridItem
        {
            internal event Action<string, object, object> propertyChanged;

            private string _caption;
            private Sprite _icon;
            private bool _interactable = true;

            public string caption
            {
                get { return _caption; }
                set { string old = _caption; _caption = value; Changed("caption", value, old); }
            }

            public Sprite icon
            {
                get { return _icon; }
                set { Sprite old = _icon; _icon = value; Changed("icon", value, old); }
            }

            public bool interactable
            {
                get { return _interactable; }
                set { bool old = _interactable; _interactable = value; Changed("interactable", value, old); }
            }

            private void Changed(string key, object newValue, object oldValue)
            {
                propertyChanged?.Invoke(key, newValue, oldValue);
            }
        }

        /// <summary>
        /// Base of the views that show one grid item each.
        /// </summary>
        public class UIGridItemViewBase : MonoBehaviour
        {
            public GridItem data { get; private set; }

            public bool interactable { get; set; } = true;

            protected virtual void Awake()
            {
            }

            /// <summary>
            /// Shows the item and follows its changes until another item is shown.
            /// </summary>
            public void SetData(GridItem item)
            {
                if (data != null)
                    data.propertyChanged -= OnDataPropertyChanged;
                data = item;
                if (item != null)
                    item.propertyChanged += OnDataPropertyChanged;
                OnCommitData(item);
            }

            /// <summary>
            /// Selects or deselects the view, which is told by OnItemSelect or OnItemDeselect.
            /// </summary>
            public void SetSelected(bool selected)
            {
                SendMessage(selected ? "OnItemSelect" : "OnItemDeselect", SendMessageOptions.DontRequireReceiver);
            }

            protected virtual void OnDataPropertyChanged(string key, object newValue, object oldValue)
            {
                if (key == "interactable")
                    interactable = (bool)newValue;
            }

            protected virtual void OnCommitData(GridItem item)
            {
            }
        }
    }
}
