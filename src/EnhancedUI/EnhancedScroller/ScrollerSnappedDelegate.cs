/*
 * Callback type receiving the scroller plus a cell index and a data index.
 */
namespace EnhancedUI.EnhancedScroller
{
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);
}
