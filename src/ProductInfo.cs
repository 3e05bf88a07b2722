/// <summary>
/// 商品信息，由 ProductInfoParse.getProductInfoFromJson 生成
/// </summary>
public class ProductInfo {

}
