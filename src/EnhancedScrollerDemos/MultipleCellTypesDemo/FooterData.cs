namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This is a basic implementation of the base MultipleTypes.Data class.
	/// This is used as a footer for the Multiple Cell Types demo.
	/// </summary>
	public class FooterData : Data
	{
		/// <summary>
		/// Has no fields; only its dataType tells it apart.
		/// </summary>
		public FooterData()
		{
			// setting the dataType receives a default cell view size
			dataType = DataType.FooterData;
		}
	}
}
