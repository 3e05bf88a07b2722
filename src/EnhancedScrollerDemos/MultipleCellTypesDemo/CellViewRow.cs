using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This cell uses the RowData, but theoretically it could have a generic
	/// data class derived from MultipleTypes.Data.
	/// </summary>
	public class CellViewRow : CellView
	{
		RowData _rowData;

		public Text userNameText;
		public Image userAvatarImage;
		public Text userHighScoreText;

		public override void SetData(Data data)
		{
			base.SetData(data);

			// derived classes have access to base classes
			// if you had created a generic cell view
			// that used base Data as the data object,
			// you can simply cast the data object as it's
			// stored in the base class "_data".
			_rowData = data as RowData; 

			// The cast gives null for other Data types, and this line then throws.
			userNameText.text = _rowData.userName;
			// "n0" adds group separators and no decimals, e.g. 1234567 shows as 1,234,567 in an
			// en-US culture.
			userHighScoreText.text = string.Format("{0:n0}", _rowData.userHighScore);
		}
	}
}
