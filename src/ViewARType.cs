// 区别ar的类型
public enum ViewARType{
	/// <summary>
	/// Null is 0, so an unset ViewARType reads as Null.
	/// </summary>
	Null,
	//单点
	Single,
	//多点
	Multiple
}
