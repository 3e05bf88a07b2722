/*
 * Declares a void callback type taking one EnhancedScrollerCellView argument.
 */
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo
{
    public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);
}
