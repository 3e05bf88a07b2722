using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This cell uses the most basic implementation of the CellView
	/// for data. It uses its own HeaderData to show the category.
	/// </summary>
	public class CellViewHeader : CellView
	{
		HeaderData _headerData;
		public Text categoryText;

		public override void SetData(Data data)
		{
			base.SetData(data);

			// we keep a local copy of the data for use later
			_headerData = data as HeaderData;

			// A non-HeaderData item makes the cast null, so this line throws.
			categoryText.text = _headerData.category;
		}
	}
}
