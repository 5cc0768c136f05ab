/*
 * Keeps popup RectTransforms under one container in a fixed draw order: first by sorting-layer
 * value, then by each item's order number. RegisterChild records a target's current parent and
 * moves it into the container. Sort puts layers and items in ascending order, drops entries whose
 * transform was destroyed or left the container, then moves the remaining ones to the end of the
 * sibling list. Siblings change only in Sort, so call it after registering targets or changing
 * their orders.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace SelbeRix.UI
{
    public class PopupSorter
    {
        /// <summary>
        /// One bucket per distinct sorting-layer value; an item's position in its list is its
        /// "natural index".
        /// </summary>
        private class PopupLayer
        {
            public int value = 0;
            public List<PopupItem> items = new List<PopupItem>();
        }

        private class PopupItem
        {
            public Transform transform;
            public int order;
            /// <summary>
            /// The parent the item had before it was registered. RestoreChild sets it to null to
            /// mark the item as already restored.
            /// </summary>
            public Transform oldParent;
        }

        private RectTransform _container;
        private List<PopupLayer> _layers = new List<PopupLayer>();

        public PopupSorter(RectTransform container)
        {
            _container = container;
        }

        PopupLayer GetLayer(int layerId)
        {
            // Returns null when no layer has that value; RegisterChild creates layers when it
            // first needs them.
            return _layers.Find(layer => layer.value == layerId);
        }

        PopupItem GetPopupItem(RectTransform t)
        {
            int layerIndex, itemIndex;
            TransformIndexOf(t, out layerIndex, out itemIndex);
            if (layerIndex > -1 && itemIndex > -1) return _layers[layerIndex].items[itemIndex];
            return null;
        }

        /// <summary>
        /// Searches every layer in turn and sets both indices to -1 when the target isn't found. A
        /// target appears at most once, because RegisterChild moves an existing item instead of
        /// adding it twice.
        /// </summary>
        void TransformIndexOf(RectTransform t, out int layerIndex, out int itemIndex)
        {
            layerIndex = -1;
            itemIndex = -1;
            for (int i = 0; i < _layers.Count; i++)
            {
                for (int j = 0; j < _layers[i].items.Count; j++)
                {
                    if (_layers[i].items[j].transform == t) { itemIndex = j; break; }
                }

                if (itemIndex > -1) { layerIndex = i; break; }
            }
        }

        public void RegisterChild(RectTransform target, int sortingLayer, int order = 0)
        {
            var layer = GetLayer(sortingLayer);
            // A new layer is appended unsorted; Sort puts the layers in order later.
            if (layer == null) { layer = new PopupLayer() { value = sortingLayer }; _layers.Add(layer); }

            int l, i;
            TransformIndexOf(target, out l, out i);
            PopupItem item = null;
            if (l > -1 && i > -1) item = _layers[l].items[i];

            if (item != null)
            {
                var itemLayer = _layers[l];
                // Registering again with another layer moves the item to the end of the new
                // layer's list. For example, an item in layer 100 registered with 200 leaves the
                // list for 100.
                if (itemLayer != layer)
                {
                    itemLayer.items.RemoveAt(i);
                    layer.items.Add(item);
                }

                item.order = order;
                // A restored item gets the parent it was restored to, so the next restore works.
                if (item.oldParent == null) item.oldParent = target.parent;
            }
            else
            {
                item = new PopupItem() { transform = target, order = order, oldParent = target.parent };
                layer.items.Add(item);
            }

            // The old parent is read above, before this move, so it is never the container itself.
            target.SetParent(_container);
        }

        public void RegisterChild(RectTransform target, PopupSortingLayer sortingLayer, int order = 0)
        {
            RegisterChild(target, (int)sortingLayer, order);
        }

        /// <summary>
        /// Unregisters a child from PopupSorter.
        /// </summary>
        public void UnregisterChild(RectTransform target)
        {
            int layerIndex, itemIndex;
            TransformIndexOf(target, out layerIndex, out itemIndex);
            // This only stops tracking the target. It stays under the container, and Sort then
            // counts it among the untracked children at the low sibling indices.
            if (layerIndex > -1 && itemIndex > -1) _layers[layerIndex].items.RemoveAt(itemIndex);
        }

        /// <summary>
        /// The child will be moved to the its first parent.
        /// </summary>
        public void RestoreChild(RectTransform target)
        {
            PopupItem item = GetPopupItem(target);
            // oldParent is also null when the target had no parent at registration; then nothing
            // happens.
            if (item != null && item.oldParent != null)
            {
                item.transform.SetParent(item.oldParent);
                // The entry stays tracked until the next Sort, which drops it because the target
                // is no longer under the container.
                item.oldParent = null;
            }
        }

        public void SetSortingOrder(RectTransform target, int order)
        {
            PopupItem item = GetPopupItem(target);
            if (item != null) item.order = order;
        }

        public void SetSortingOrders(RectTransform[] targets, int[] orders)
        {
            // orders must be at least as long as targets; untracked targets are skipped.
            for (int i = 0; i < targets.Length; i++)
            {
                PopupItem item = GetPopupItem(targets[i]);
                if (item != null) item.order = orders[i];
            }
        }

        /// <summary>
        /// Sets the target's index in its layer. Note: This index is not track by Unity but by us.
        /// </summary>
        public void SetLayerNaturalIndex(RectTransform target, int newIndex)
        {
            int layerIndex, itemIndex;
            TransformIndexOf(target, out layerIndex, out itemIndex);
            // Insert throws when newIndex is greater than the layer's count. Sort uses OrderBy,
            // which is stable, so this index only breaks ties between items with equal order.
            if (layerIndex > -1 && itemIndex > -1 && itemIndex != newIndex)
            {
                PopupItem item = _layers[layerIndex].items[itemIndex];
                _layers[layerIndex].items.RemoveAt(itemIndex);
                _layers[layerIndex].items.Insert(newIndex, item);
            }
        }

        /// <summary>
        /// Note: This index is not track by Unity but by us.
        /// </summary>
        public int LayerNaturalIndexOf(RectTransform target)
        {
            int layerIndex, itemIndex;
            TransformIndexOf(target, out layerIndex, out itemIndex);
            // Returns -1 when the target isn't tracked.
            return itemIndex;
        }

        public int GetChildCount(int sortingLayer)
        {
            var layer = GetLayer(sortingLayer);
            if (layer != null)
                return layer.items.Count;
            return 0;
        }

        public int GetChildCount(PopupSortingLayer sortingLayer)
        {
            return GetChildCount((int)sortingLayer);
        }

        public void Sort()
        {
            _layers = _layers.OrderBy(layer => layer.value).ToList();
            foreach (var l in _layers) l.items = l.items.OrderBy(item => item.order).ToList();

            int validChildCount = 0;
            // Iterating backwards lets RemoveAt run without skipping entries. A destroyed Unity
            // object compares equal to null here.
            for (int i = _layers.Count - 1; i >= 0; i--)
            {
                for (int j = _layers[i].items.Count - 1; j >= 0; j--)
                {
                    if (_layers[i].items[j].transform == null || !_layers[i].items[j].transform.IsChildOf(_container))
                    {
                        _layers[i].items.RemoveAt(j);
                    }
                    else
                    {
                        validChildCount++;
                    }
                }
            }

            // Example: a container with 5 children, 3 of them valid tracked items, starts at index
            // 2. The tracked items get indices 2, 3 and 4 in layer and order sequence, and
            // untracked children keep 0 and 1. The last tracked item becomes the last sibling,
            // which Unity UI draws on top.
            int index = _container.childCount - validChildCount;
            for (int i = 0; i < _layers.Count; i++)
            {
                for (int j = 0; j < _layers[i].items.Count; j++)
                {
                    _layers[i].items[j].transform.SetSiblingIndex(index);
                    index++;
                }
            }
        }
    }

}
