// 表示进去的状态
public enum ViewARorMeasureEnum{
	/// <summary>
	/// Null is 0, so an unset field reads as Null rather than Measure.
	/// </summary>
	Null,
	Measure,//测量模式
	ViewAR,//ar模式
}
