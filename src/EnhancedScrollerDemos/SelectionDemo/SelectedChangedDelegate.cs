/*
 * Declares a void callback type that receives one boolean flag.
 */
using EnhancedScrollerDemos.SelectionDemo;

namespace EnhancedScrollerDemos.SelectionDemo
{
    public delegate void SelectedChangedDelegate(bool val);
}
