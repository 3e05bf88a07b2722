using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This cell uses the most basic implementation of the CellView.
	/// It is used as a footer.
	/// </summary>
	public class CellViewFooter : CellView
	{

	}
}
