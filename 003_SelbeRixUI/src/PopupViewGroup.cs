/*
 * Holds the state of one open popup: its key, view, modal overlay, modal flag, opening and closing
 * flags, sorting order, and tags for the open and close effects.
 */
namespace SelbeRix.UI
{
    internal class PopupViewGroup
    {
        internal string key;
        internal ModalOverlay overlay;
        internal UIViewBase view;
        internal bool isModal = true;
        internal bool isClosing = false;
        internal bool isOpening = false;
        internal int sortingOrder = 0;
        internal string openEffectTag;
        internal string closeEffectTag;

        internal PopupViewGroup(string key, bool isModal, UIViewBase view)
        {
            this.key = key;
            this.isModal = isModal;
            this.view = view;
        }
    }
}
