using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// This is the base data class for our MultipleCellTypes implementation
	/// that enables the use of a centralized DataController to either hold
	/// or generate the data. 
	/// </summary>
	public class Data
	{
		// the dataType property of Data is to be passed
		// along to the GetCellViewSize method so that
		// the proper cell view can be identified by
		// its size. This works well when cell views have
		// different sizes, can also be used to identify
		// the Prefabs, but it is otherwise not necessary.
		public enum DataType
		{
			BrandData,
			ProductData,
			SellerData,
			HeaderData,
			FooterData,

			RowData,
			PictureData,
			FurnitureSuitData,
			StoreData,
			ScrHotBannerData,
			MiddleBtnBgData,
			SingleHotBannerData,
			emptyPrefabdDta,
		}

		/// <summary>
		/// Each subclass constructor sets this. A plain Data keeps the default value 0, which is
		/// BrandData.
		/// </summary>
		public DataType dataType;

	}
}
