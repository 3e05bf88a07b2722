/// <summary>
/// Null is last (value 4), so default(ARContentEnum) is Measure, not Null.
/// </summary>
public enum ARContentEnum{
	Measure,//测量
	RealView,//真实视图，
	SingleRealView,//单实景视图
	MultipleRealView,//多实景视图
	Null
}
