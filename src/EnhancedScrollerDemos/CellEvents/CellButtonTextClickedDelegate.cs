/*
 * Declares a void callback type that receives one string value.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.CellEvents
{
    public delegate void CellButtonTextClickedDelegate(string value);
}
