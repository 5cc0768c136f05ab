/*
 * Kinds of view; None comes last, so its value is 3, not 0.
 */
namespace SelbeRix.UI
{
    public enum ViewType
    {
        Screen,
        Dialog,
        Hud,
        None,
    }
}
