namespace SelbeRix.UI
{
    /// <summary>
    /// A view that ViewManager shows as a dialog.
    /// </summary>
    public class DialogView : UIViewBase
    {
    }
}
