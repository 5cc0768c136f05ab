using UnityEngine;

namespace SelbeRix.UI
{
    /// <summary>
    /// Settings of the UI part. The default item icon is a blank placeholder sprite.
    /// </summary>
    public class UISettings
    {
        public static UISettings Instance { get; } = new UISettings();

        public Sprite itemIconStandard = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
    }
}
