using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SuperSimpleDemo
{
	/// <summary>
	/// This is a simple cell view. It holds a single UI Text
	/// object to display its data.
	/// </summary>
	public class CellView : EnhancedScrollerCellView
	{
		/// <summary>
		/// This is a reference to the UI Text that will display the cell's data.
		/// </summary>
		public Text someTextText;

		/// <summary>
		/// This function takes the Data object to set the cell's data
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData(Data data)
		{
			// Assumes data is non-null; each call overwrites the text, so a recycled cell shows
			// only its latest data.
			someTextText.text = data.someText;
		}
	}
}
