/*
 * Data entry of type SingleHotBannerData that holds another Data item and an int index.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	public class SingleHotBannerData : Data
	{
		public Data _data;
		public int _index;

		public SingleHotBannerData ()
		{
			dataType = DataType.SingleHotBannerData;
		}
	}
}
