/// <summary>
/// UI State enum 
/// </summary>
public enum UIStateEnum
{
    /// <summary>
    /// First member, so zero and any uninitialized UIStateEnum field both mean Null.
    /// </summary>
    Null,
    MainUI,
    ScanUI,
    MeasureUI,
    ProductDetailsUI,
	ProductDetailsUIOverProductListUI,
    ProductListUI,
    ARUI,
    FeedbackUI,
    SearchUI,
    BrandSelectUI,
    AreaClassityUI
}
