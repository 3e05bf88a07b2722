/*
 * Declares a void callback type that is passed a single EnhancedScrollerCellView.
 */
namespace EnhancedUI.EnhancedScroller
{
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
}
