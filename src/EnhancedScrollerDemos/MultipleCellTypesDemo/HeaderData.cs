namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This is a basic implementation of the base MultipleTypes.Data class.
	/// It holds a category string that can be used to identify
	/// the category for a cell.
	/// </summary>
	public class HeaderData : Data
	{
		/// <summary>
		/// Shown as-is in CellViewHeader's categoryText.
		/// </summary>
		public string category;

		public HeaderData()
		{
			// setting the dataType receives a default cell view size
			dataType = DataType.HeaderData;
		}
	}
}
