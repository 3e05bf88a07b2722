/// <summary>
/// Null is last (value 2), so an unset field reads as Measure.
/// </summary>
public enum ARFunctionEnum
{
	Measure,//测量
	RealView,//实景视图
	Null
}
