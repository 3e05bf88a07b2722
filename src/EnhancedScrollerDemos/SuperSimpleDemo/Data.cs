namespace EnhancedScrollerDemos.SuperSimpleDemo
{
	/// <summary>
	/// This class simply holds the test data for this demo
	/// </summary>
	public class Data
	{
		/// <summary>
		/// This is the text to be displayed by the cell
		/// </summary>
		public string someText;
	}
}
