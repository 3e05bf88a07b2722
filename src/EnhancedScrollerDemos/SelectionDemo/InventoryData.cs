using UnityEngine;

namespace EnhancedScrollerDemos.SelectionDemo
{
    /// <summary>
    /// Data structure for the scroller.
    /// </summary>
    public class InventoryData
    {
        /// <summary>
        /// The name of the item.
        /// </summary>
        public string itemName;

        /// <summary>
        /// The cost of the item.
        /// </summary>
        public int itemCost;

        /// <summary>
        /// The item's damage.
        /// </summary>
        public int itemDamage;

        /// <summary>
        /// The item's defense.
        /// </summary>
        public int itemDefense;

        /// <summary>
        /// The item's weight.
        /// </summary>
        public int itemWeight;

        /// <summary>
        /// The description of the item.
        /// </summary>
        public string itemDescription;

        /// <summary>
        /// The path of the sprite image of the item.
        /// </summary>
        public string spritePath;

        /// <summary>
        /// Callback called when the selected value changes.
        /// </summary>
        public SelectedChangedDelegate selectedChanged;

        /// <summary>
        /// Change this only through Selected, so that selectedChanged fires.
        /// </summary>
        private bool _selected;
        /// <summary>
        /// Gets or sets the selected value and triggers the selectedChanged callback if
        /// the value changes.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        public bool Selected
        {
            get
            {
                return _selected;
            }

            // Assigning the current value does nothing, so handlers that set Selected again do not
            // recurse.
            set
            {

                // if the selected state changes
                if (_selected != value)
                {
                    // The field is updated before the callback, so a handler reading Selected sees
                    // the new value.
                    _selected = value;

                    // exec the callback if it exists
                    if (selectedChanged != null)
                        selectedChanged(_selected);
                }
            }
        }
    }
}
