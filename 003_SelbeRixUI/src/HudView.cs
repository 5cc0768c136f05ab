namespace SelbeRix.UI
{
    /// <summary>
    /// A view that ViewManager shows as a hud.
    /// </summary>
    public class HudView : UIViewBase
    {
    }
}
