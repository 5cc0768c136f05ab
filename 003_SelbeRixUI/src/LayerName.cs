/*
 * Layer names with explicit numbers; Cache is negative, set apart from Screen and Popup.
 */
namespace SelbeRix.UI
{
    public enum LayerName
    {
        Cache = -100,
        Screen = 1,
        Popup = 2,
    }
}
