using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using iBoxDB.LocalServer;
namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// Most cell views will have a reference to their data.
	/// </summary>
	public class CellView : EnhancedScrollerCellView
	{
		/// <summary>
		/// Untyped data kept by the base class; subclasses cast it to their own type.
		/// </summary>
		protected Data _data;

		/// <summary>
		/// This function takes care of setting the UI/GameObjects on the cell
		/// </summary>
		/// <param name="data"></param>
		public virtual void SetData(Data data)
		{
			_data = data;
		}

		/// <summary>
		/// Only logs here; subclasses override it to show like counts.
		/// </summary>
		public virtual void setFavoriteNum(int _num,string _id)
		{
			Debuger.Log ("CellView.setFavoriteNum");
		}

	}
}
