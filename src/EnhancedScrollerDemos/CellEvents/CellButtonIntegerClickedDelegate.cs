/*
 * Declares a void callback type that receives one integer value.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.CellEvents
{
    public delegate void CellButtonIntegerClickedDelegate(int value);
}
