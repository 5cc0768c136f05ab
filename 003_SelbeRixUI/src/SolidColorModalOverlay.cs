using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Utils;

namespace SelbeRix.UI
{
    /// <summary>
    /// An overlay of one translucent colour.
    /// </summary>
    public class SolidColorModalOverlay : ModalOverlay
    {
        public Color color = new Color(0f, 0f, 0f, 0.5f);

        private void Awake()
        {
            gameObject.GetAddComponent<Image>().color = color;
        }
    }
}
