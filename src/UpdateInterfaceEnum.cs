/// <summary>
/// Two update targets; Null is first, so it is the zero default.
/// </summary>
public enum UpdateInterfaceEnum
{
	Null,
	ProductListDetails	
}
