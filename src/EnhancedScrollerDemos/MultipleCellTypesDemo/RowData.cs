using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This class holds data for a row cell, including the user name, a high score,
	/// and an avatar sprite path.
	/// </summary>
	public class RowData : Data
	{
		public string userName;

		public string userAvatarSpritePath;

		/// <summary>
		/// Unsigned 64-bit, so a score is never negative.
		/// </summary>
		public ulong userHighScore;

		public RowData()
		{
			dataType = DataType.RowData;
		}

	}
}
