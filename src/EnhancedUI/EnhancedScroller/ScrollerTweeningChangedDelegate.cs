/*
 * Callback type receiving the scroller and a boolean tweening flag.
 */
namespace EnhancedUI.EnhancedScroller
{
    public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
}
