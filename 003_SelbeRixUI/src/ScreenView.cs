namespace SelbeRix.UI
{
    /// <summary>
    /// A view that ViewManager shows as a screen.
    /// </summary>
    public class ScreenView : UIViewBase
    {
    }
}
