/*
 * Five display choices; Null is last, so the zero default is ByTime.
 */
namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	// 收藏面板显示类型
	public enum FavoriteUIDisplayEnum
	{
		ByTime,
		ByBrand,
		ByPicture,
		ByProduct,
		Null
	}
}
