/*
 * Callback type receiving the scroller, a Vector2 and a float scroll position.
 */
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);
}
