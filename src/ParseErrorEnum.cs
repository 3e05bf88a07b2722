// 解析是否成功Enum
public 	enum ParseErrorEnum{
	/// <summary>
	/// First member, so an unset field of this type reads as Null.
	/// </summary>
	Null,
	NoConnection,
	WrongProductCode,
	DenyService
}
