/*
 * Turns server JSON into the record lists that EnhancedScroller views display. The text comes
 * either from a WWW download or as a string the caller has already fetched. Most coroutines parse
 * it with LitJson's JsonMapper, check the top-level "code" (and, in the text-based variants, a
 * positive numeric "message") and then walk the "data" array. Each field is read through a helper
 * that returns a trimmed string, or null for a missing or blank key, and each element becomes a
 * Para object, usually wrapped in a Data subclass and appended to the caller's list. The scroller
 * is then reloaded or extended so it picks up the new rows, and the list is never cleared here, so
 * repeated calls accumulate entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using EnhancedUI.EnhancedScroller;
using LitJson;
using System.IO;


/// <summary>
/// A MonoBehaviour, so the instance coroutines can be started with this component's StartCoroutine.
/// The static IEnumerator methods do nothing until something drives them, for example
/// StartCoroutine on any MonoBehaviour.
/// </summary>
public class JsonParse : MonoBehaviour {

    /// <summary>
    /// Downloads a single seller and, when "code" is "0", copies the fields of the "data" object
    /// into a StorePara local to this coroutine. Here "data" is read as one object, not as an array
    /// of sellers as in GetStoreParaFromUrl.
    /// </summary>
    private IEnumerator GetSellerPara(string _url)
    {
        WWW json = new WWW(_url);
        
        // Yielding the WWW suspends the coroutine until the download finishes, so text and error
        // are final when execution resumes on the next line.
        yield return json;
        // A null error means the request succeeded; on failure the parsing block is skipped and
        // the coroutine goes straight to Dispose.
        if (json.error == null)
        {
            string str_json = json.text.Trim();
            // JsonMapper.ToObject throws on malformed text, which ends the coroutine at this
            // point.
            JsonData jd = JsonMapper.ToObject(str_json);
            // "code" is compared as text, so a JSON number 0 and a JSON string "0" both pass,
            // while 1 or "1" are rejected here even though the text-based variants below accept
            // "1".
            if (jd["code"].ToString().Equals("0"))
            {
                StorePara para = new StorePara();
                // Field names in the JSON differ from the StorePara member names, e.g.
                // "sellerIcon" fills seller_icon_url and the capitalised "Describe" fills
                // seller_describe.
                JsonData jd2 = jd["data"];
                jd2.Keys.Contains("sellerId");
                para.sellerId = getJsonData(jd2, "sellerId");
                para.seller_icon_url = getJsonData(jd2, "sellerIcon");
                para.sellerName = getJsonData(jd2, "sellerName");
                para.store_phone = getJsonData(jd2, "sellerPhone");
                para.store_mobile = getJsonData(jd2, "sellerMobile");
                para.seller_describe = getJsonData(jd2, "Describe");
            }
        }
        // Releases the WWW request after both the success and the error path.
        json.Dispose();
    }


    /// <summary>
    /// Downloads a list of pictures and appends one PictureData per element of the "data" array to
    /// _picture_List, then reloads _scroller. Only "code" equal to "0" is accepted, and there is no
    /// "message" check.
    /// </summary>
    private IEnumerator GetPicturePara(List<Data> _picture_List, string _url,EnhancedScroller _scroller)
    {
        WWW json = new WWW(_url);
        yield return json;
        if (json.error == null)
        {
            string str_json = json.text.Trim();
            JsonData jd = JsonMapper.ToObject(str_json);
            if (jd["code"].ToString().Equals("0"))
            {
                JsonData jd2 = jd["data"];
                // For an empty "data" array nothing is added, but the scroller is still reloaded
                // below.
                for (int i = 0; i < jd2.Count; i++)
                {
                    PicturePara temp = new PicturePara();
                    // pictureId is filled from the JSON key "pictureCode"; the other keys map by
                    // name except "productMaterial" to picture_material and "shape" to
                    // picture_type.
                    temp.pictureId = getJsonData(jd2[i], "pictureCode");
                    temp.seller = getJsonData(jd2[i], "sellerName");
                    temp.store_phone = getJsonData(jd2[i], "sellerPhone");
                    temp.store_mobile = getJsonData(jd2[i], "sellerMobile");
                    temp.storeAddress = getJsonData(jd2[i], "sellerAddress");
                    temp.pictureName = getJsonData(jd2[i], "pictureName");
                    temp.description = getJsonData(jd2[i], "description");
                    temp.pictureUrl = getJsonData(jd2[i], "pictureUrl");
                    temp.pictureIcon = getJsonData(jd2[i], "pictureIcon");
                    temp.style = getJsonData(jd2[i], "style");
                    temp.picture_material = getJsonData(jd2[i], "productMaterial");
                    temp.picture_type = getJsonData(jd2[i], "shape");
                    // The numeric fields are parsed only when the helper yields a non-null string,
                    // so an absent or blank key leaves the PicturePara default. Int32.Parse turns
                    // "800" into 800 but throws FormatException on a fractional value such as
                    // "60.5".
                    if (StaticFunctionList.getJsonData(jd2[i], "pictureWidth") != null)
                    {
                        temp.pictureWidth = System.Int32.Parse(StaticFunctionList.getJsonData(jd2[i], "pictureWidth"));
                    }
                    if (StaticFunctionList.getJsonData(jd2[i], "pictureHeight") != null)
                    {
                        temp.pictureHeight = System.Int32.Parse(StaticFunctionList.getJsonData(jd2[i], "pictureHeight"));
                    }
                    if (StaticFunctionList.getJsonData(jd2[i], "favorite") != null)
                    {
                        temp.favorite = System.Int32.Parse(StaticFunctionList.getJsonData(jd2[i], "favorite"));
                    }
                    // getBoolJsonData yields true only for "true" or "True", so "1", "yes" or a
                    // missing key all leave hasPictureFrame false.
                    if (getBoolJsonData(jd2[i], "hasPictureFrame"))
                    {
                        temp.hasPictureFrame = true;
                    }
                    else
                    {
                        temp.hasPictureFrame = false;
                    }
                    temp.status = getJsonData(jd2[i], "status");
                    // The stock flag is taken from the "isdelete" key: an entry flagged true there
                    // is shown as out of stock.
                    if (StaticFunctionList.getBoolJsonData(jd2[i], "isdelete"))
                    {
                        temp.isOutOfStock = true;
                    }
                    else
                    {
                        temp.isOutOfStock = false;
                    }
                    // "frameList" is read as a single object holding the frame fields, not as an
                    // array. Its presence is detected through the helper returning non-null before
                    // the object itself is indexed.
                    if (StaticFunctionList.getJsonData(jd2[i], "frameList") != null)
                    {
                        JsonData tempJD = jd2[i]["frameList"];
                        temp.pictureFrameCode = getJsonData(tempJD, "pictureFrameCode");
                        temp.pictureFrameUrl = getJsonData(tempJD, "pictureFrameUrl");
                        // frameWidth and frameHeight are parsed with float.Parse, so "1.5" becomes
                        // 1.5f, and a null or non-numeric value throws and ends the coroutine.
                        temp.frameWidth = float.Parse(StaticFunctionList.getJsonData(tempJD, "frameWidth"));
                        temp.frameHeight = float.Parse(StaticFunctionList.getJsonData(tempJD, "frameHeight"));
                    }
                    // Wrapping in PictureData lets pictures share the List<Data> that the scroller
                    // reads alongside other Data subclasses.
                    _picture_List.Add(new PictureData(temp));
                }

            }
            json.Dispose();
        }
        // ReloadData runs even after a failed request or a non-"0" code, so the scroller redraws
        // whatever the list already holds.
        _scroller.ReloadData();
        // Keeps the coroutine alive until the end of the current frame, after rendering, before it
        // completes.
        yield return new WaitForEndOfFrame();
        
    }

    /// <summary>
    /// Static download variant for products. It accepts only "code" "0", has no "message" check,
    /// fills icon_url from "productImage" instead of "productIcon", and also reads
    /// "productImageName" into icon_name.
    /// </summary>
    public static IEnumerator GetProductParaFromUrl(List<Data> _product_List, string _url, EnhancedScroller _scroller)
    {
        WWW json = new WWW(_url); // 链接地址，加入URL
        yield return json;
        if (json.error == null)
        {
            string str_json = json.text.Trim();
            JsonData jd = JsonMapper.ToObject(str_json);
            if (jd["code"].ToString().Equals("0"))
            {
                // Passes the code, message and raw data nodes to Debuger.Log before parsing the
                // items.
                Debuger.Log(jd["code"]);
                Debuger.Log(jd["message"]);
                Debuger.Log(jd["data"]);
                JsonData jd2 = jd["data"];
                for (int i = 0; i < jd2.Count; i++)
                {
                    ProductPara temp = new ProductPara();
                    jd2[i].Keys.Contains("productId");
                    // product_id comes from "productCode" and product_name from "productName".
                    temp.product_name = StaticFunctionList.getJsonData(jd2[i], "productName");
                    temp.product_id = StaticFunctionList.getJsonData(jd2[i], "productCode");
                    temp.icon_name = StaticFunctionList.getJsonData(jd2[i], "productImageName");
                    temp.seller = StaticFunctionList.getJsonData(jd2[i], "sellerName");
                    temp.store_phone = StaticFunctionList.getJsonData(jd2[i], "sellerPhone");
                    temp.store_mobile = StaticFunctionList.getJsonData(jd2[i], "sellerMobile");
                    temp.storeAddress = StaticFunctionList.getJsonData(jd2[i], "sellerAddress");
                    temp.brand_icon_url = StaticFunctionList.getJsonData(jd2[i], "storeLogo");
                    // The logo prefers "storeLogo" and falls back to "sellerLogo" when the first
                    // is missing or blank; if both are absent brand_icon_url stays null.
                    if (temp.brand_icon_url == null)
                    {
                        temp.brand_icon_url = StaticFunctionList.getJsonData(jd2[i], "sellerLogo");
                    }
                    temp.status = StaticFunctionList.getJsonData(jd2[i], "status");
                    temp.product_material = StaticFunctionList.getJsonData(jd2[i], "productMaterial");
                    temp.product_type = StaticFunctionList.getJsonData(jd2[i], "marque");
                    // The null test goes through the helper, but the number is parsed from the raw
                    // node's ToString, e.g. a JSON 120 gives "120" and then 120. A non-integer
                    // value makes int.Parse throw.
                    if (StaticFunctionList.getJsonData(jd2[i], "productLength") != null)
                        temp.product_length = int.Parse(jd2[i]["productLength"].ToString());
                    if (StaticFunctionList.getJsonData(jd2[i], "productWidth") != null)
                        temp.product_width = int.Parse(jd2[i]["productWidth"].ToString());
                    if (StaticFunctionList.getJsonData(jd2[i], "productHeight") != null)
                        temp.product_height = int.Parse(jd2[i]["productHeight"].ToString());
                    temp.icon_url = StaticFunctionList.getJsonData(jd2[i], "productImage");
                    temp.product_description = StaticFunctionList.getJsonData(jd2[i], "productDescript");
                    // likeNum is taken from the "favorite" count.
                    if (StaticFunctionList.getJsonData(jd2[i], "favorite") != null)
                        temp.likeNum = int.Parse(StaticFunctionList.getJsonData(jd2[i], "favorite"));
                    if (StaticFunctionList.getBoolJsonData(jd2[i], "isdelete"))
                    {
                        temp.isOutOfStock = true;
                    }
                    else
                    {
                        temp.isOutOfStock = false;
                    }

                    // The two flags combine like this: hasRealView true with hasComplete true
                    // gives ready with a model name from "modelName", and hasRealView true with
                    // hasComplete false gives not ready and no model name. When hasRealView is
                    // false or missing, both flags end up false whatever hasComplete says.
                    if (StaticFunctionList.getBoolJsonData(jd2[i], "hasRealView"))
                    {
                        temp.hasRealView = true;
                        if (StaticFunctionList.getBoolJsonData(jd2[i], "hasComplete"))
                        {
                            temp.isRealViewReady = true;
                            temp.uniquemodelname = StaticFunctionList.getJsonData(jd2[i], "modelName");
                        }
                        else
                        {
                            temp.isRealViewReady = false;
                        }

                    }
                    else
                    {
                        temp.hasRealView = false;
                        temp.isRealViewReady = false;
                    }

                    // ProductData wraps the record so it can join the mixed List<Data>.
                    _product_List.Add(new ProductData(temp));
                }

            }
            json.Dispose();
        }
        // As in GetPicturePara, the reload happens whether or not anything was added.
        _scroller.ReloadData();
        yield return new WaitForEndOfFrame();
    }


    /// <summary>
    /// Works on JSON text the caller already holds; no request is made. Each "data" element is
    /// dispatched on its "type": "0" makes a ProductData, "1" a PictureData and "2" a
    /// FurnitureSuitData, and any other type is skipped. With isAddData the scroller is asked to
    /// append rather than reload, and _scroller may be null only on the reload path.
    /// </summary>
    public static IEnumerator GetFurnitureSuitDataFromUrl(List<Data> _product_List, string json_text, EnhancedScroller _scroller = null, bool isAddData = false)
    {
        // Null text skips all parsing, but the scroller notification below still runs.
        if (json_text != null)
        {
            
            JsonData jd = JsonMapper.ToObject(json_text.Trim());
            
            // "message" acts as a gate and must parse as a positive integer: "3" proceeds, while
            // "0" or a negative value skips the whole data array. A non-numeric message makes
            // int.Parse throw.
            if (int.Parse(StaticFunctionList.getJsonData(jd, "message")) > 0)
            {
                // Both "0" and "1" count as acceptable codes here.
                if (jd["code"].ToString().Equals("0") || jd["code"].ToString().Equals("1"))
                {
                    JsonData jd2 = jd["data"];
                    for (int i = 0; i < jd2.Count; i++)
                    {
                        // "type" is compared as text, so JSON 0 and "0" select the same branch.
                        if (StaticFunctionList.getJsonData(jd2[i], "type").Equals("0"))
                        {
                            /// ******为产品的时候*****///
                            ProductPara temp = new ProductPara();
                            temp.product_id = StaticFunctionList.getJsonData(jd2[i], "productCode");
                            temp.product_name = StaticFunctionList.getJsonData(jd2[i], "productName");
                            temp.seller = StaticFunctionList.getJsonData(jd2[i], "sellerName");
                            temp.store_phone = StaticFunctionList.getJsonData(jd2[i], "sellerPhone");
                            temp.store_mobile = StaticFunctionList.getJsonData(jd2[i], "sellerMobile");
                            temp.storeAddress = StaticFunctionList.getJsonData(jd2[i], "sellerAddress");
                            temp.brand_icon_url = StaticFunctionList.getJsonData(jd2[i], "storeLogo");
                            if (temp.brand_icon_url == null)
                            {
                                temp.brand_icon_url = StaticFunctionList.getJsonData(jd2[i], "sellerLogo");
                            }
                            temp.status = StaticFunctionList.getJsonData(jd2[i], "status");
                            temp.product_material = StaticFunctionList.getJsonData(jd2[i], "productMaterial");
                            temp.product_type = StaticFunctionList.getJsonData(jd2[i], "marque");
                            // In this variant the product icon comes from "productIcon".
                            temp.icon_url = StaticFunctionList.getJsonData(jd2[i], "productIcon");
                            // The product banner prefers "bannerImage" and falls back to
                            // "banner_img"; the picture branch below tries the same two keys in
                            // the opposite order.
                            temp.productbannerImage = StaticFunctionList.getJsonData(jd2[i], "bannerImage");
                            if (temp.productbannerImage == null)
                            {
                                temp.productbannerImage = StaticFunctionList.getJsonData(jd2[i], "banner_img");
                            }

                            temp.product_description = StaticFunctionList.getJsonData(jd2[i], "productDescript");
                            // "isdelete" drives isOutOfStock here as well, with the same true/True
                            // rule.
                            if (StaticFunctionList.getBoolJsonData(jd2[i], "isdelete"))
                            {
                                temp.isOutOfStock = true;
                            }
                            else
                            {
                                temp.isOutOfStock = false;
                            }
                            // Dimensions and the favorite count are parsed only when present and
                            // non-blank, so absent ones keep the ProductPara defaults.
                            if (StaticFunctionList.getJsonData(jd2[i], "productLength") != null)
                            {
                                temp.product_length = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productLength"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "productWidth") != null)
                            {
                                temp.product_width = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productWidth"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "productHeight") != null)
                            {
                                temp.product_height = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productHeight"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "favorite") != null)
                            {
                                temp.likeNum = int.Parse(StaticFunctionList.getJsonData(jd2[i], "favorite"));
                            }
                            // The real-view flags follow the same rules as in
                            // GetProductParaFromUrl: hasRealView gates everything, and hasComplete
                            // decides readiness and whether "modelName" is read.
                            if (StaticFunctionList.getBoolJsonData(jd2[i], "hasRealView"))
                            {
                                temp.hasRealView = true;
                                if (StaticFunctionList.getBoolJsonData(jd2[i], "hasComplete"))
                                {
                                    temp.isRealViewReady = true;
                                    temp.uniquemodelname = StaticFunctionList.getJsonData(jd2[i], "modelName");
                                }
                                else
                                {
                                    temp.isRealViewReady = false;
                                }
                            }
                            else
                            {
                                temp.hasRealView = false;
                                temp.isRealViewReady = false;
                            }
                            _product_List.Add(new ProductData(temp));
                            // Only the product branch hands its ProductPara to
                            // DBManager.updateProductPara, after the record has been added to the
                            // list; pictures and furniture groups are not passed on.
                            DBManager.updateProductPara(temp);                            

                        }
                        else if (StaticFunctionList.getJsonData(jd2[i], "type").Equals("1"))
                        {
                            // The picture branch reads the same keys as GetPicturePara, plus the
                            // banner image.
                            PicturePara temp = new PicturePara();
                            temp.pictureId = getJsonData(jd2[i], "pictureCode");
                            temp.seller = getJsonData(jd2[i], "sellerName");
                            temp.store_phone = getJsonData(jd2[i], "sellerPhone");
                            temp.store_mobile = getJsonData(jd2[i], "sellerMobile");
                            temp.storeAddress = getJsonData(jd2[i], "sellerAddress");
                            temp.pictureName = getJsonData(jd2[i], "pictureName");
                            temp.description = getJsonData(jd2[i], "description");
                            temp.pictureUrl = StaticFunctionList.getJsonData(jd2[i], "pictureUrl");
                            temp.pictureIcon = StaticFunctionList.getJsonData(jd2[i], "pictureIcon");
                            // The picture banner prefers "banner_img" and falls back to
                            // "bannerImage".
                            temp.picturebannerImage = StaticFunctionList.getJsonData(jd2[i], "banner_img");
                            if (temp.picturebannerImage == null)
                            {
                                temp.picturebannerImage = StaticFunctionList.getJsonData(jd2[i], "bannerImage");
                            }
                            temp.style = getJsonData(jd2[i], "style");
                            temp.picture_material = getJsonData(jd2[i], "productMaterial");
                            temp.picture_type = getJsonData(jd2[i], "shape");
                            // Width and height go through Int32.Parse here, so a fractional value
                            // such as "60.5" throws, unlike the float parsing in
                            // GetProductParaFromJsonStr.
                            if (StaticFunctionList.getJsonData(jd2[i], "pictureWidth") != null)
                            {
                                temp.pictureWidth = System.Int32.Parse(StaticFunctionList.getJsonData(jd2[i], "pictureWidth"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "pictureHeight") != null)
                            {
                                temp.pictureHeight = System.Int32.Parse(StaticFunctionList.getJsonData(jd2[i], "pictureHeight"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "favorite") != null)
                            {
                                temp.favorite = System.Int32.Parse(StaticFunctionList.getJsonData(jd2[i], "favorite"));
                            }
                            if (getBoolJsonData(jd2[i], "hasPictureFrame"))
                            {
                                temp.hasPictureFrame = true;
                            }
                            else
                            {
                                temp.hasPictureFrame = false;
                            }
                            if (StaticFunctionList.getBoolJsonData(jd2[i], "isdelete"))
                            {
                                temp.isOutOfStock = true;
                            }
                            else
                            {
                                temp.isOutOfStock = false;
                            }
                            temp.status = getJsonData(jd2[i], "status");
                            // Only the frame URL and size are read from "frameList" here;
                            // pictureFrameCode stays unset in this variant.
                            if (StaticFunctionList.getJsonData(jd2[i], "frameList") != null)
                            {
                                JsonData tempJD = jd2[i]["frameList"];
                                temp.pictureFrameUrl = getJsonData(tempJD, "pictureFrameUrl");
                                temp.frameWidth = float.Parse(getJsonData(tempJD, "frameWidth"));
                                temp.frameHeight = float.Parse(getJsonData(tempJD, "frameHeight"));
                            }
                            _product_List.Add(new PictureData(temp));
                        }
                        else if(StaticFunctionList.getJsonData(jd2[i], "type").Equals("2"))
                        {
                            /// ******为套组的时候*****///
                            FurnitureSuitPara temp = new FurnitureSuitPara();
                            // Furniture groups use their own key set ("furnitureGroupCode",
                            // "furnitureGroupName", "seller", "storeAddress" and so on), not the
                            // "product*" keys that GetFurnitureSuiturl reads into the same
                            // FurnitureSuitPara fields.
                            temp.productCode = StaticFunctionList.getJsonData(jd2[i], "furnitureGroupCode");
                            temp.productName = StaticFunctionList.getJsonData(jd2[i], "furnitureGroupName");
                            temp.productIcon_url = StaticFunctionList.getJsonData(jd2[i], "furnitureGroupImage");
                            temp.productDescribe = StaticFunctionList.getJsonData(jd2[i], "furnitureGroupDes");
                            temp.productSeller = StaticFunctionList.getJsonData(jd2[i], "seller");
                            temp.productAddress = StaticFunctionList.getJsonData(jd2[i], "storeAddress");
                            temp.productMobile = StaticFunctionList.getJsonData(jd2[i], "storeMobile");
                            temp.productPhone = StaticFunctionList.getJsonData(jd2[i], "storePhone");
                            _product_List.Add(new FurnitureSuitData(temp));
                        }
                    }
                }
            }
        }
        // When isAddData is true a scroller must be passed, because only the ReloadData branch
        // below checks for null.
        if (isAddData)
        {
            _scroller.AddData();
        }
        else
        {
            if(_scroller!=null)
                _scroller.ReloadData();
        }
        yield return new WaitForEndOfFrame();
    }


    /// <summary>
    /// Text-based parser with the same "message" and "code" gate as GetFurnitureSuitDataFromUrl. It
    /// handles only type "0" products and type "1" pictures, so furniture groups are skipped.
    /// Nothing is passed to DBManager, and _scroller is required on both notification paths.
    /// </summary>
    public static IEnumerator GetProductParaFromJsonStr(List<Data> _product_List, string _str_json, EnhancedScroller _scroller, bool isAddData = false)
    {

        if (_str_json != null)
        {
            JsonData jd = JsonMapper.ToObject(_str_json.Trim());
            if (int.Parse(StaticFunctionList.getJsonData(jd, "message")) > 0)
            {
                if (jd["code"].ToString().Equals("0") || jd["code"].ToString().Equals("1"))
                {
                    JsonData jd2 = jd["data"];
                    for (int i = 0; i < jd2.Count; i++)
                    {
                        // Products here read the icon from "productIcon" and take no banner image.
                        if (StaticFunctionList.getJsonData(jd2[i], "type").Equals("0"))
                        {
                            ProductPara temp = new ProductPara();
                            temp.product_name = StaticFunctionList.getJsonData(jd2[i], "productName");
                            temp.product_id = StaticFunctionList.getJsonData(jd2[i], "productCode");
                            temp.seller = StaticFunctionList.getJsonData(jd2[i], "sellerName");
                            temp.store_phone = StaticFunctionList.getJsonData(jd2[i], "sellerPhone");
                            temp.store_mobile = StaticFunctionList.getJsonData(jd2[i], "sellerMobile");
                            temp.storeAddress = StaticFunctionList.getJsonData(jd2[i], "sellerAddress");
                            temp.brand_icon_url = StaticFunctionList.getJsonData(jd2[i], "storeLogo");
                            if (temp.brand_icon_url == null)
                            {
                                temp.brand_icon_url = StaticFunctionList.getJsonData(jd2[i], "sellerLogo");
                            }
                            temp.status = StaticFunctionList.getJsonData(jd2[i], "status");
                            temp.product_material = StaticFunctionList.getJsonData(jd2[i], "productMaterial");
                            temp.product_type = StaticFunctionList.getJsonData(jd2[i], "marque");
                            temp.icon_url = StaticFunctionList.getJsonData(jd2[i], "productIcon");

                            if (StaticFunctionList.getBoolJsonData(jd2[i], "isdelete"))
                            {
                                temp.isOutOfStock = true;

                            }
                            else
                            {
                                temp.isOutOfStock = false;

                            }
                            // Each dimension is parsed only if the helper returns a value. For
                            // example, "productLength": "200" with no "productWidth" sets
                            // product_length to 200 and leaves product_width at its default.
                            if (StaticFunctionList.getJsonData(jd2[i], "productLength") != null)
                            {
                                temp.product_length = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productLength"));

                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "productWidth") != null)
                            {
                                temp.product_width = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productWidth"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "productHeight") != null)
                            {
                                temp.product_height = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productHeight"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "favorite") != null)
                            {
                                temp.likeNum = int.Parse(StaticFunctionList.getJsonData(jd2[i], "favorite"));
                            }
                            temp.product_description = StaticFunctionList.getJsonData(jd2[i], "productDescript");
                            // The flag rules are the same as the other product branches:
                            // "hasRealView" must be true before "hasComplete" can mark the model
                            // ready and pull "modelName".
                            if (StaticFunctionList.getBoolJsonData(jd2[i], "hasRealView"))
                            {
                                temp.hasRealView = true;
                                if (StaticFunctionList.getBoolJsonData(jd2[i], "hasComplete"))
                                {
                                    temp.isRealViewReady = true;
                                    temp.uniquemodelname = StaticFunctionList.getJsonData(jd2[i], "modelName");
                                    
                                }
                                else
                                {
                                    temp.isRealViewReady = false;
                                }
                            }

                            else
                            {
                                temp.hasRealView = false;
                                temp.isRealViewReady = false;
                            }

                            _product_List.Add(new ProductData(temp));
                        }
                        else if (StaticFunctionList.getJsonData(jd2[i], "type").Equals("1"))
                        {
                            PicturePara temp = new PicturePara();
                            temp.pictureId = getJsonData(jd2[i], "pictureCode");
                            temp.seller = getJsonData(jd2[i], "sellerName");
                            temp.store_phone = getJsonData(jd2[i], "sellerPhone");
                            temp.store_mobile = getJsonData(jd2[i], "sellerMobile");
                            temp.storeAddress = getJsonData(jd2[i], "sellerAddress");
                            temp.pictureName = getJsonData(jd2[i], "pictureName");
                            temp.description = getJsonData(jd2[i], "description");
                            temp.pictureUrl = StaticFunctionList.getJsonData(jd2[i], "pictureUrl");
                            temp.pictureIcon = StaticFunctionList.getJsonData(jd2[i], "pictureIcon");
                            // Logs each picture's name and URL while parsing.
                            Debuger.Log("Picture: " + temp.pictureName + "picture url :" + temp.pictureUrl);
                            temp.picturebannerImage = StaticFunctionList.getJsonData(jd2[i], "banner_img");

                            // As in the suit parser, the picture banner prefers "banner_img" and
                            // falls back to "bannerImage".
                            if (temp.picturebannerImage == null)
                            {
                                temp.picturebannerImage = StaticFunctionList.getJsonData(jd2[i], "bannerImage");
                            }
                            temp.style = getJsonData(jd2[i], "style");
                            temp.picture_material = getJsonData(jd2[i], "productMaterial");
                            // Logs the parsed material value.
                            Debuger.Log("picture_material is :" + temp.picture_material);
                            temp.picture_type = getJsonData(jd2[i], "shape");
                            // Unlike the other picture readers, width and height are parsed as
                            // float here, so "60.5" is stored as 60.5 instead of throwing.
                            if (StaticFunctionList.getJsonData(jd2[i], "pictureWidth") != null)
                            {
                                temp.pictureWidth = float.Parse(StaticFunctionList.getJsonData(jd2[i], "pictureWidth"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "pictureHeight") != null)
                            {
                                temp.pictureHeight = float.Parse(StaticFunctionList.getJsonData(jd2[i], "pictureHeight"));
                            }
                            if (StaticFunctionList.getJsonData(jd2[i], "favorite") != null)
                            {
                                temp.favorite = System.Int32.Parse(StaticFunctionList.getJsonData(jd2[i], "favorite"));
                            }
                            if (getBoolJsonData(jd2[i], "hasPictureFrame"))
                            {
                                temp.hasPictureFrame = true;
                            }
                            else
                            {
                                temp.hasPictureFrame = false;
                            }
                            if (StaticFunctionList.getBoolJsonData(jd2[i], "isdelete"))
                            {
                                temp.isOutOfStock = true;
                            }
                            else
                            {
                                temp.isOutOfStock = false;
                            }
                            temp.status = getJsonData(jd2[i], "status");
                            // Only the frame URL and size are read from "frameList", as in the
                            // suit parser.
                            if (StaticFunctionList.getJsonData(jd2[i], "frameList") != null)
                            {
                                JsonData tempJD = jd2[i]["frameList"];
                                temp.pictureFrameUrl = getJsonData(tempJD, "pictureFrameUrl");
                                temp.frameWidth = float.Parse(getJsonData(tempJD, "frameWidth"));
                                temp.frameHeight = float.Parse(getJsonData(tempJD, "frameHeight"));
                            }
                            _product_List.Add(new PictureData(temp));

                        }
                    }
                }
            }
        }

        // Both branches dereference _scroller, so callers must always supply one.
        if (isAddData)
        {
            _scroller.AddData();
        }
        else
        {
            _scroller.ReloadData();
        }
        yield return new WaitForEndOfFrame();
    }

    
    /// <summary>
    /// Overload for a plain List&lt;ProductPara&gt;: _url is not used, the JSON is read from a
    /// fixed local text file, and ProductPara objects are added directly with no scroller involved.
    /// </summary>
    public static IEnumerator GetProductParaFromUrl(List<ProductPara> _product_List, string _url)
    {
        // File.ReadAllText throws if the file is missing. All parsing happens synchronously on the
        // coroutine's first step, before its only yield.
        string str_json = File.ReadAllText(@"F:\Galbevel_V1.3\Assets\TextFile2.txt").Trim();
        JsonData jd = JsonMapper.ToObject(str_json);
        // The same positive "message" and "0"/"1" "code" gate as the text-based parsers.
        if (int.Parse(StaticFunctionList.getJsonData(jd, "message")) > 0)
        {
            if (jd["code"].ToString().Equals("0") || jd["code"].ToString().Equals("1"))
            {
                Debuger.Log(jd["code"]);
                Debuger.Log(jd["message"]);
                Debuger.Log(jd["data"]);
                JsonData jd2 = jd["data"];
                for (int i = 0; i < jd2.Count; i++)
                {
                    ProductPara temp = new ProductPara();
                    temp.product_name = StaticFunctionList.getJsonData(jd2[i], "productName");
                    temp.product_id = StaticFunctionList.getJsonData(jd2[i], "productCode");
                    temp.icon_name = StaticFunctionList.getJsonData(jd2[i], "productImageName");
                    temp.seller = StaticFunctionList.getJsonData(jd2[i], "sellerName");
                    temp.store_phone = StaticFunctionList.getJsonData(jd2[i], "sellerPhone");
                    temp.store_mobile = StaticFunctionList.getJsonData(jd2[i], "sellerMobile");
                    temp.storeAddress = StaticFunctionList.getJsonData(jd2[i], "sellerAddress");
                    temp.brand_icon_url = StaticFunctionList.getJsonData(jd2[i], "storeLogo");
                    if (temp.brand_icon_url == null)
                    {
                        temp.brand_icon_url = StaticFunctionList.getJsonData(jd2[i], "sellerLogo");
                    }
                    temp.status = StaticFunctionList.getJsonData(jd2[i], "status");
                    temp.product_material = StaticFunctionList.getJsonData(jd2[i], "productMaterial");
                    temp.product_type = StaticFunctionList.getJsonData(jd2[i], "marque");
                    if (StaticFunctionList.getBoolJsonData(jd2[i], "isdelete"))
                    {
                        temp.isOutOfStock = true;
                    }
                    else
                    {
                        temp.isOutOfStock = false;
                    }
                    if (StaticFunctionList.getJsonData(jd2[i], "productLength") != null)
                    {
                        temp.product_length = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productLength"));
                    }
                    if (StaticFunctionList.getJsonData(jd2[i], "productWidth") != null)
                    {
                        temp.product_width = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productWidth"));
                    }
                    if (StaticFunctionList.getJsonData(jd2[i], "productHeight") != null)
                    {
                        temp.product_height = int.Parse(StaticFunctionList.getJsonData(jd2[i], "productHeight"));
                    }
                    if (StaticFunctionList.getJsonData(jd2[i], "favorite") != null)
                    {
                        temp.likeNum = int.Parse(StaticFunctionList.getJsonData(jd2[i], "favorite"));
                    }
                    temp.icon_url = StaticFunctionList.getJsonData(jd2[i], "productIcon");

                    temp.product_description = StaticFunctionList.getJsonData(jd2[i], "productDescript");
                    // This variant reads the "hasView" key instead of "hasRealView", so data that
                    // sets only hasRealView yields hasRealView false here.
                    if (StaticFunctionList.getBoolJsonData(jd2[i], "hasView"))
                    {
                        temp.hasRealView = true;
                        if (StaticFunctionList.getBoolJsonData(jd2[i], "hasComplete"))
                        {
                            temp.isRealViewReady = true;
                            temp.uniquemodelname = StaticFunctionList.getJsonData(jd2[i], "modelName");
                        }
                        else
                        {
                            temp.isRealViewReady = false;
                        }
                    }
                    else
                    {
                        temp.hasRealView = false;
                        temp.isRealViewReady = false;
                    }
                    // No Data wrapper is needed because the list holds ProductPara directly.
                    _product_List.Add(temp);
                }
            }
        }
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Parses JSON text containing an array of sellers into StoreData entries, including
    /// "storeBanner", which the single-seller download does not read. It uses the same "message"
    /// and "code" gate, and _scroller is required on both notification paths.
    /// </summary>
    public static IEnumerator GetStoreParaFromUrl(List<Data> _store_List, string str_json, EnhancedScroller _scroller, bool isAddData = false)
    {

        if (str_json != null)
        {
            JsonData jd = JsonMapper.ToObject(str_json.Trim());
            // As above, "message" must be a positive integer or the array is ignored.
            if (int.Parse(StaticFunctionList.getJsonData(jd, "message")) > 0)
            {
                if (jd["code"].ToString().Equals("0") || jd["code"].ToString().Equals("1"))
                {
                    JsonData jd2 = jd["data"];
                    for (int i = 0; i < jd2.Count; i++)
                    {
                        StorePara temp = new StorePara();
                        temp.sellerId = StaticFunctionList.getJsonData(jd2[i], "sellerId");
                        temp.seller_icon_url = StaticFunctionList.getJsonData(jd2[i], "sellerIcon");
                        temp.sellerName = StaticFunctionList.getJsonData(jd2[i], "sellerName");
                        temp.store_phone = StaticFunctionList.getJsonData(jd2[i], "sellerPhone");
                        temp.store_mobile = StaticFunctionList.getJsonData(jd2[i], "sellerMobile");
                        temp.seller_describe = StaticFunctionList.getJsonData(jd2[i], "Describe");
                        temp.storeBanner = StaticFunctionList.getJsonData(jd2[i], "storeBanner");
                        // Each seller is wrapped in StoreData for the shared List<Data>.
                        _store_List.Add(new StoreData(temp));
                    }
                }
            }
        }

        if (isAddData)
        {
            _scroller.AddData();
        }
        else
        {
            _scroller.ReloadData();
        }
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Instance coroutine that downloads furniture groups into a List&lt;FurnitureSuitPara&gt;,
    /// reading "product*" keys. After parsing it reloads the scroller and disposes the request,
    /// with no end-of-frame wait.
    /// </summary>
    IEnumerator GetFurnitureSuiturl(List<FurnitureSuitPara> _data, string url, EnhancedScroller _scroller)
    {

        WWW json = new WWW(url);

        // The coroutine resumes here only once the download has completed.
        yield return json;
        if (json.error == null)
        {
            string str_json = json.text.Trim();
            // The whole response text is logged before parsing.
            Debuger.Log("inside json.error,string : " + str_json);

            JsonData jd = JsonMapper.ToObject(str_json);
            // The usual gate applies: a positive "message" and then a "code" of "0" or "1".
            if (int.Parse(StaticFunctionList.getJsonData(jd, "message")) > 0)
            {
                if (jd["code"].ToString().Equals("0") || jd["code"].ToString().Equals("1"))
                {
                    Debuger.Log(jd["code"]);
                    Debuger.Log(jd["message"]);

                    JsonData jd2 = jd["data"];
                    for (int i = 0; i < jd2.Count; i++)
                    {
                        FurnitureSuitPara temp = new FurnitureSuitPara();
                        temp.productCode = StaticFunctionList.getJsonData(jd2[i], "productCode");
                        temp.productName = StaticFunctionList.getJsonData(jd2[i], "productName");
                        temp.productIcon_url = StaticFunctionList.getJsonData(jd2[i], "productIcon");
                        temp.productDescribe = StaticFunctionList.getJsonData(jd2[i], "productDesc");
                        temp.productSeller = StaticFunctionList.getJsonData(jd2[i], "productSeller");
                        temp.productAddress = StaticFunctionList.getJsonData(jd2[i], "productAddress");
                        temp.productMobile = StaticFunctionList.getJsonData(jd2[i], "productMobile");
                        temp.productPhone = StaticFunctionList.getJsonData(jd2[i], "productPhone");
                        _data.Add(temp);
                    }
                }
                else
                {
                    // "error" is logged only when "message" was positive but "code" was neither
                    // "0" nor "1"; a non-positive message logs nothing.
                    Debuger.Log("error");
                }
            }
        }

        // The scroller reloads even after a failed request, and Dispose follows on every path that
        // reaches the end.
        _scroller.ReloadData();
        json.Dispose();
    }

    /// <summary>
    /// Reads a flag leniently: a missing or blank key gives false instead of throwing. After
    /// trimming, only "true" or "True" count as true. A JSON boolean true prints as "True" through
    /// ToString, so both JSON true and the string "true" pass, while "TRUE", "1" and 1 give false.
    /// </summary>
    public static bool getBoolJsonData(JsonData _json, string _key)
    {
        string temp_json = null;
        // Checking Keys first avoids indexing a key the object does not have, and a
        // whitespace-only value is treated like a missing one.
        if (_json.Keys.Contains(_key) && _json[_key].ToString().Trim() != string.Empty)
        {
            temp_json = _json[_key].ToString().Trim();
        }
        else
        {
            return false;
        }
        if (temp_json == "true" || temp_json == "True")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the value's trimmed text, or null when the key is missing or the value is blank. For
    /// example " Oak " gives "Oak", "" gives null and a JSON number 800 gives "800". Callers rely
    /// on that null to skip optional numeric fields before parsing them.
    /// </summary>
    public static string getJsonData(JsonData _json, string _key)
    {
        if (_json.Keys.Contains(_key))
        {
            // Only "pictureIcon" values are logged, each time they are read through this helper.
            if (_key == "pictureIcon")
            {
                Debuger.Log("icon: " + _json[_key].ToString());
            }
            // Turning blank text into null lets callers test for a single null instead of both a
            // missing key and an empty string.
            if (_json[_key].ToString().Trim() != string.Empty)
            {
                return _json[_key].ToString().Trim();
            }
            else
            {
                return null;
            }
        }

        else
        {
            return null;
        }
    }
}
