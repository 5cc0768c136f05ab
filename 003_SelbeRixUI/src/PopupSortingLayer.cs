/*
 * Sorting-layer values for PopupSorter, spaced by 100; higher values sort later.
 */
namespace SelbeRix.UI
{
    public enum PopupSortingLayer
    {
        MaskLow = 0,
        Dialog = 100,
        Hud = 200,
        Mask = 300,
        Effect = 400,
        Loading = 500,
        Message = 600,
    }
}
