/*
 * Callback type receiving the scroller and a boolean scrolling flag.
 */
namespace EnhancedUI.EnhancedScroller
{
    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);
}
